// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour (coroutines, Invoke).
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        private GameObject _gameObject;

        internal bool Awoken { get; set; }
        internal bool Started { get; set; }
        internal bool DestroyMessageSent { get; set; }

        public GameObject gameObject => _gameObject;

        public Transform transform => _gameObject?.transform;

        public override string name
        {
            get => _gameObject.name;
            set => _gameObject.name = value;
        }

        public string tag
        {
            get => _gameObject.tag;
            set => _gameObject.tag = value;
        }

        public bool CompareTag(string tag) => _gameObject.CompareTag(tag);

        public T GetComponent<T>() => _gameObject.GetComponent<T>();

        public Component GetComponent(Type type) => _gameObject.GetComponent(type);

        public T[] GetComponents<T>() => _gameObject.GetComponents<T>();

        public T GetComponentInChildren<T>(bool includeInactive = false) => _gameObject.GetComponentInChildren<T>(includeInactive);

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            _gameObject.GetComponentsInChildren<T>(includeInactive);

        public T GetComponentInParent<T>() => _gameObject.GetComponentInParent<T>();

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            _gameObject.SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value = null,
            SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            _gameObject.SendMessage(methodName, value, options);
        }

        // Per-frame work of built-in components: once a frame after all Updates, while the object is
        // active in hierarchy (and, for Behaviours, enabled).
        internal virtual void EngineUpdate()
        {
        }

        internal static Component Create(Type type, GameObject owner)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.Attach(owner);
            return component;
        }

        internal void Attach(GameObject owner)
        {
            _gameObject = owner;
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
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new ArgumentNullException(nameof(routine));
            }
            return EngineHost.Coroutines.Start(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            if (!(Messages.Call(this, methodName, null, out bool found) is IEnumerator routine))
            {
                Debug.LogError(found ? $"Coroutine '{methodName}' did not return an IEnumerator"
                    : $"Coroutine '{methodName}' couldn't be started!");
                return null;
            }
            return EngineHost.Coroutines.Start(this, routine, methodName);
        }

        public void StopCoroutine(Coroutine routine)
        {
            EngineHost.Coroutines.Stop(this, c => c == routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            EngineHost.Coroutines.Stop(this, c => c.Routine == routine);
        }

        public void StopCoroutine(string methodName)
        {
            EngineHost.Coroutines.Stop(this, c => c.MethodName == methodName);
        }

        public void StopAllCoroutines()
        {
            EngineHost.Coroutines.Stop(this, c => true);
        }

        public void Invoke(string methodName, float time)
        {
            EngineHost.Coroutines.AddInvoke(this, methodName, time);
        }

        public void CancelInvoke()
        {
            EngineHost.Coroutines.CancelInvoke(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            EngineHost.Coroutines.CancelInvoke(this, methodName);
        }
    }
}
