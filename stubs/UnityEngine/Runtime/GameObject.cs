// Stand-in for the Unity engine: GameObject (components, activation, tags, layers, messages).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // The scripts never require a receiver.
    public enum SendMessageOptions
    {
        DontRequireReceiver = 1
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();

        public GameObject(string name, params Type[] components)
            : this(name, components.Contains(typeof(RectTransform)), true)
        {
            foreach (Type type in components)
            {
                if (type != typeof(RectTransform))
                {
                    AddComponent(type);
                }
            }
        }

        // A bare object: no components besides its transform.
        internal GameObject(string name, bool rect, bool activeSelf)
        {
            this.name = name;
            this.activeSelf = activeSelf;
            transform = rect ? new RectTransform() : new Transform();
            transform.gameObject = this;
            Components.Add(transform);
            EngineHost.Register(this);
        }

        public Transform transform { get; }

        public GameObject gameObject => this;

        public int layer { get; set; }

        public string tag { get; set; } = "Untagged";

        public bool activeSelf { get; private set; }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public bool active => activeInHierarchy;

        // Set on the root of a prefab asset made by EngineHost.CreatePrefab.
        internal bool IsAssetRoot { get; set; }

        internal bool KeptOnLoad { get; set; }

        internal bool IsAsset => transform.root.gameObject.IsAssetRoot;

        public void SetActive(bool value)
        {
            if (activeSelf == value)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            EngineHost.ActiveChanged(this, wasActive);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent require in componentType.GetCustomAttributes<RequireComponent>(true))
            {
                foreach (Type needed in require.Types)
                {
                    if (GetComponent(needed) == null)
                    {
                        AddComponent(needed);
                    }
                }
            }
            var component = (Component)Activator.CreateInstance(componentType, true);
            Cloner.InitSerializedFields(component);
            Attach(component);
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

        public T GetComponentInChildren<T>(bool includeInactive = false) =>
            GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var result = new List<T>();
            transform.CollectInChildren(typeof(T), includeInactive, result);
            return result.ToArray();
        }

        // A plain name matches any active object; "a/b" finds a child path below an active object
        // named "a" ("/a/b": "a" must be a root).
        public static GameObject Find(string name)
        {
            bool rootOnly = name.StartsWith("/");
            string[] parts = name.TrimStart('/').Split('/', 2);
            foreach (GameObject go in EngineHost.LiveObjects())
            {
                if (!go.activeInHierarchy || go.name != parts[0] || (rootOnly && go.transform.parent != null))
                {
                    continue;
                }
                Transform found = parts.Length == 1 ? go.transform : go.transform.Find(parts[1]);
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

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            foreach (Component component in Components.ToArray())
            {
                if (component is MonoBehaviour mb && !mb.IsDestroyed)
                {
                    Messages.Call(mb, methodName, value, out _);
                }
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

        // A new or copied component joins this object (Awake runs unless a build is under way).
        internal void Attach(Component component)
        {
            component.gameObject = this;
            Components.Add(component);
            EngineHost.ComponentAdded(component);
        }
    }
}
