// Stand-in for the Unity engine: GameObject (components, activation, tags, layers, messages).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        private Transform _transform;
        private bool _activeSelf = true;
        private string _tag = "Untagged";

        public GameObject()
            : this("New Game Object")
        {
        }

        public GameObject(string name)
            : this(name, Array.Empty<Type>())
        {
        }

        public GameObject(string name, params Type[] components)
            : this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0, true)
        {
            foreach (Type type in components)
            {
                if (type != typeof(Transform) && type != typeof(RectTransform))
                {
                    AddComponent(type);
                }
            }
        }

        // A bare object: no components besides its transform.
        internal GameObject(string name, bool rect, bool activeSelf)
        {
            this.name = name;
            _activeSelf = activeSelf;
            SetTransform(rect ? new RectTransform() : new Transform());
            EngineHost.Register(this);
        }

        public Transform transform => _transform;

        public GameObject gameObject => this;

        public int layer { get; set; }

        public string tag
        {
            get => _tag;
            set => _tag = string.IsNullOrEmpty(value) ? "Untagged" : value;
        }

        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy => _activeSelf && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy);

        public bool active => activeInHierarchy;

        // Set on the root of a prefab asset made by EngineHost.CreatePrefab.
        internal bool IsAssetRoot { get; set; }

        internal bool KeptOnLoad { get; set; }

        internal bool IsAsset => _transform.root.gameObject.IsAssetRoot;

        public bool CompareTag(string tag) => _tag == tag;

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            _activeSelf = value;
            EngineHost.ActiveChanged(this, wasActive);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform) || componentType == typeof(RectTransform))
            {
                if (componentType == typeof(RectTransform) && !(_transform is RectTransform))
                {
                    ReplaceTransform(new RectTransform());
                }
                return _transform;
            }
            if (componentType.IsAbstract || !typeof(Component).IsAssignableFrom(componentType))
            {
                throw new ArgumentException($"Can't add component of type {componentType.Name}");
            }
            foreach (RequireComponent require in componentType.GetCustomAttributes<RequireComponent>(true))
            {
                foreach (Type needed in require.Types)
                {
                    if (needed != null && GetComponent(needed) == null)
                    {
                        AddComponent(needed);
                    }
                }
            }
            Component component = Component.Create(componentType, this);
            Cloner.InitSerializedFields(component);
            Components.Add(component);
            EngineHost.ComponentAdded(component);
            return component;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (Component component in Components)
            {
                if (!component.IsDestroyed && type.IsInstanceOfType(component))
                {
                    return component;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            var result = new List<T>();
            CollectComponents(typeof(T), result);
            return result.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false) =>
            (T)(object)_transform.FindInChildren(typeof(T), includeInactive);

        public T GetComponentInParent<T>()
        {
            for (Transform t = _transform; t != null; t = t.parent)
            {
                Component found = t.gameObject.GetComponent(typeof(T));
                if (found != null)
                {
                    return (T)(object)found;
                }
            }
            return default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var result = new List<T>();
            _transform.CollectInChildren(typeof(T), includeInactive, result);
            return result.ToArray();
        }

        // A plain name matches any active object; "a/b" finds a child path below an active object
        // named "a" ("/a/b": "a" must be a root).
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            bool rootOnly = name.StartsWith("/");
            string[] parts = name.TrimStart('/').Split('/', 2);
            foreach (GameObject go in EngineHost.LiveObjects())
            {
                if (!go.activeInHierarchy || go.name != parts[0] || (rootOnly && go._transform.parent != null))
                {
                    continue;
                }
                Transform found = parts.Length == 1 ? go._transform : go._transform.Find(parts[1]);
                if (found != null && found.gameObject.activeInHierarchy)
                {
                    return found.gameObject;
                }
            }
            return null;
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value = null,
            SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (Component component in Components.ToArray())
            {
                if (component is MonoBehaviour && !component.IsDestroyed)
                {
                    received |= Messages.Send(component, methodName, value);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError($"SendMessage {methodName} has no receiver!");
            }
        }

        internal void CollectComponents(Type type, System.Collections.IList result)
        {
            foreach (Component component in Components)
            {
                if (!component.IsDestroyed && type.IsInstanceOfType(component))
                {
                    result.Add(component);
                }
            }
        }

        internal void AddCopiedComponent(Component component)
        {
            component.Attach(this);
            Components.Add(component);
        }

        internal void ReplaceTransform(Transform replacement)
        {
            Transform old = _transform;
            replacement.CopyLocalValues(old);
            replacement.TakeHierarchyFrom(old);
            Components.Remove(old);
            old.IsDestroyed = true;
            SetTransform(replacement);
            EngineHost.TransformReplaced(old, replacement);
        }

        private void SetTransform(Transform transform)
        {
            transform.Attach(this);
            _transform = transform;
            Components.Insert(0, transform);
        }
    }
}
