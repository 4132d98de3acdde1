// Stand-in for the Unity engine: Object (null semantics of destroyed objects, Destroy, Find, Instantiate).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private static int _nextId;
        private readonly int _instanceId = ++_nextId;
        private string _objectName = "";

        internal bool IsDestroyed { get; set; }

        // Set while the object is being destroyed, so a second Destroy during OnDestroy is ignored.
        internal bool Dying { get; set; }

        public virtual string name
        {
            get => _objectName;
            set => _objectName = value ?? "";
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a);
            bool bNull = IsNull(b);
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object obj) => !IsNull(obj);

        public override bool Equals(object other) => other is Object obj ? this == obj : other == null && IsNull(this);

        public override int GetHashCode() => _instanceId;

        public override string ToString() => IsDestroyed ? "null" : $"{name} ({GetType().FullName})";

        public static void Destroy(Object obj, float t = 0f)
        {
            if (!IsNull(obj))
            {
                EngineHost.ScheduleDestroy(obj, t);
            }
        }

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false)
        {
            if (!IsNull(obj))
            {
                EngineHost.DestroyNow(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (!IsNull(go))
            {
                go.transform.root.gameObject.KeptOnLoad = true;
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (Object found in EngineHost.FindLive(typeof(T)))
            {
                return (T)found;
            }
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var result = new List<T>();
            foreach (Object found in EngineHost.FindLive(typeof(T)))
            {
                result.Add((T)found);
            }
            return result.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object =>
            (T)Cloner.Instantiate(original, null, true, null, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object =>
            (T)Cloner.Instantiate(original, parent, false, null, null);

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object =>
            (T)Cloner.Instantiate(original, parent, worldPositionStays, null, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Cloner.Instantiate(original, null, true, position, rotation);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            (T)Cloner.Instantiate(original, parent, true, position, rotation);

        internal static bool IsNull(Object obj) => ReferenceEquals(obj, null) || obj.IsDestroyed;
    }
}
