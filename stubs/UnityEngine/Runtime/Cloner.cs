// Stand-in for the Unity engine: Instantiate, copying objects the way the engine serializes them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        private const BindingFlags Declared =
            BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private const int MaxDepth = 10;

        private static readonly Dictionary<Type, FieldInfo[]> _fields = new Dictionary<Type, FieldInfo[]>();

        /// <summary>
        /// Only a GameObject or a Component can be cloned here; Unity also clones other Objects,
        /// such as a ScriptableObject.
        /// </summary>
        public static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Vector3? position,
            Quaternion? rotation)
        {
            // The scripts instantiate GameObjects and Transforms.
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            EngineHost.BeginBuild();
            GameObject root = null;
            try
            {
                root = CopyTree(source, map);
                root.name = source.name + "(Clone)";
                Transform t = root.transform;
                if (position.HasValue)
                {
                    t.SetParent(parent, false);
                    t.position = position.Value;
                    t.rotation = rotation.Value;
                }
                else if (worldPositionStays)
                {
                    t.position = source.transform.position;
                    t.rotation = source.transform.rotation;
                    t.localScale = source.transform.lossyScale;
                    t.SetParent(parent, true);
                }
                else
                {
                    t.SetParent(parent, false);
                }
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    if (pair.Key is Component from && !(from is Transform))
                    {
                        CopyFields(from, pair.Value, map, 0);
                    }
                }
            }
            finally
            {
                EngineHost.EndBuild(root == null ? Array.Empty<GameObject>() : new[] { root });
            }
            return map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            Transform from = source.transform;
            var copy = new GameObject(source.name, from is RectTransform, source.activeSelf)
            {
                tag = source.tag,
                layer = source.layer
            };
            map[source] = copy;
            copy.transform.CopyLocalValues(from);
            map[from] = copy.transform;
            foreach (Component component in source.Components)
            {
                if (!(component is Transform) && !component.IsDestroyed)
                {
                    var clone = (Component)Activator.CreateInstance(component.GetType(), true);
                    copy.Attach(clone);
                    map[component] = clone;
                }
            }
            foreach (Transform child in from.Children)
            {
                if (!child.IsDestroyed)
                {
                    CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
                }
            }
            return copy;
        }

        // A new component's serialized events, classes, arrays and lists are never null, as after deserialization.
        public static void InitSerializedFields(Component component)
        {
            for (Type t = component.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo field in SerializedFields(t))
                {
                    Type type = field.FieldType;
                    if (type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type)
                        || field.GetValue(component) != null)
                    {
                        continue;
                    }
                    field.SetValue(component, type.IsArray
                        ? Array.CreateInstance(type.GetElementType(), 0)
                        : Activator.CreateInstance(type, true));
                }
            }
        }

        // Copies the serialized fields (the engine's own bases declare none).
        private static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = from.GetType(); t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in SerializedFields(t))
                {
                    field.SetValue(to, CopyValue(field.GetValue(from), map, depth));
                }
            }
        }

        private static FieldInfo[] SerializedFields(Type type)
        {
            if (!_fields.TryGetValue(type, out FieldInfo[] fields))
            {
                var list = new List<FieldInfo>();
                foreach (FieldInfo field in type.GetFields(Declared))
                {
                    bool marked = field.IsPublic
                        ? !field.IsDefined(typeof(NonSerializedAttribute), false)
                        : field.IsDefined(typeof(SerializeField), false);
                    if (marked && !field.IsInitOnly && IsSerializable(field.FieldType))
                    {
                        list.Add(field);
                    }
                }
                fields = list.ToArray();
                _fields[type] = fields;
            }
            return fields;
        }

        private static bool IsSerializable(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
            {
                return true;
            }
            if (type.IsArray)
            {
                return type.GetArrayRank() == 1 && IsElement(type.GetElementType());
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsElement(type.GetGenericArguments()[0]);
            }
            if (IsEngineValue(type))
            {
                return true;
            }
            // [Serializable] types of the scripts and the engine; not the base library's collections etc.
            return type.IsDefined(typeof(SerializableAttribute), false) && !type.IsAbstract && !type.IsInterface
                && !typeof(Delegate).IsAssignableFrom(type) && type.Assembly != typeof(object).Assembly && !type.FullName.StartsWith("System.");
        }

        private static bool IsEngineValue(Type type) => type.IsValueType && type.Assembly == typeof(Object).Assembly;

        private static bool IsElement(Type type) =>
            !type.IsArray && !(type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) && IsSerializable(type);

        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object obj:
                    return map.TryGetValue(obj, out Object mapped) ? mapped : obj;
                case string _:
                    return value;
                case Array array:
                    Array arrayCopy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++)
                    {
                        arrayCopy.SetValue(CopyValue(array.GetValue(i), map, depth), i);
                    }
                    return arrayCopy;
                case IList list:
                    var listCopy = (IList)Activator.CreateInstance(list.GetType());
                    foreach (object item in list)
                    {
                        listCopy.Add(CopyValue(item, map, depth));
                    }
                    return listCopy;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || IsEngineValue(type))
            {
                return value;
            }
            if (depth >= MaxDepth)
            {
                return null;
            }
            object copy = type.IsValueType || type.GetConstructor(Declared, Type.EmptyTypes) == null
                ? RuntimeHelpers.GetUninitializedObject(type)
                : Activator.CreateInstance(type, true);
            CopyFields(value, copy, map, depth + 1);
            return copy;
        }
    }
}
