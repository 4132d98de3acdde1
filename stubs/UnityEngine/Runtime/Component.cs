// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour (coroutines, Invoke).
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal bool Awoken { get; set; }
        internal bool Started { get; set; }
        internal bool DestroyMessageSent { get; set; }

        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public string tag
        {
            get => gameObject.tag;
            set => gameObject.tag = value;
        }

        /// <summary>
        /// An undefined tag just gives false here; Unity logs an error for a tag missing from the
        /// Tag Manager.
        /// </summary>
        public bool CompareTag(string tag) => gameObject.tag == tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            gameObject.GetComponentsInChildren<T>(includeInactive);

        public T GetComponentInParent<T>()
        {
            // Inactive objects are searched too here, unlike Unity, which by default skips
            // components on inactive GameObjects.
            for (Transform t = transform; t != null; t = t.parent)
            {
                if (t.gameObject.GetComponent(typeof(T)) is Component found)
                {
                    return (T)(object)found;
                }
            }
            return default;
        }

        // Per-frame work of built-in components: once a frame after all Updates, while the object is
        // active in hierarchy (and, for Behaviours, enabled).
        internal virtual void EngineUpdate()
        {
        }
    }

    public class Behaviour : Component
    {
        [field: SerializeField]
        public bool enabled { get; set; } = true;

        public bool isActiveAndEnabled => enabled && !IsDestroyed && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.Coroutines.Start(this, routine);

        public Coroutine StartCoroutine(string methodName)
        {
            if (Messages.Call(this, methodName, null, out _) is IEnumerator routine)
            {
                return EngineHost.Coroutines.Start(this, routine);
            }
            Debug.LogError($"Coroutine '{methodName}' couldn't be started!");
            return null;
        }

        public void Invoke(string methodName, float time)
        {
            EngineHost.Coroutines.AddInvoke(this, methodName, time);
        }
    }
}
