// Stand-in for the Unity engine: the frame loop, object registry and lifecycle, driven by the host.
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        private static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly List<Component> _components = new List<Component>();
        private static readonly List<(Object Target, double Due)> _destroys = new List<(Object, double)>();
        private static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
        private static readonly List<Action> _actions = new List<Action>();
        private static readonly MainThreadScheduler _scheduler = new MainThreadScheduler();
        private const float FrameStep = 0.02f;
        private static string _pendingScene;
        private static int _buildDepth;
        private static double _fixedAccumulator;

        internal static readonly CoroutineScheduler Coroutines = new CoroutineScheduler();

        public static bool QuitRequested { get; internal set; }

        public static IReadOnlyList<GameObject> RootObjects =>
            _objects.FindAll(go => go.transform.parent == null && !go.IsAssetRoot);

        public static void RegisterScene(string name, Action build)
        {
            _scenes[name] = build;
        }

        public static GameObject CreatePrefab(string name, params Type[] components)
        {
            _buildDepth++;
            try
            {
                return new GameObject(name, components) { IsAssetRoot = true };
            }
            finally
            {
                _buildDepth--;
            }
        }

        public static void SetLayerName(int layer, string name)
        {
            LayerMask.SetName(layer, name);
        }

        public static void Enqueue(Action action)
        {
            _actions.Add(action);
        }

        public static void PressKey(KeyCode key)
        {
            Input.PressKey(key);
        }

        public static void SetAxis(string axis, float value)
        {
            Input.SetAxis(axis, value);
        }

        public static void SetTouches(params Touch[] touches)
        {
            Input.SetTouches(touches);
        }

        public static void Run(float seconds)
        {
            double end = Time.UnscaledClock + seconds - 1e-6;
            while (Time.UnscaledClock < end)
            {
                Step();
            }
        }

        public static void Step()
        {
            Time.BeginFrame(FrameStep);
            Input.BeginFrame();
            RunOnMainThread(RunFrame);
        }

        public static void Reset()
        {
            RunOnMainThread(() =>
            {
                foreach (GameObject go in _objects.ToArray())
                {
                    if (go.transform.parent == null)
                    {
                        DestroyNow(go);
                    }
                }
            });
            _objects.Clear();
            _components.Clear();
            _destroys.Clear();
            _actions.Clear();
            _scheduler.Clear();
            Coroutines.Clear();
            _pendingScene = null;
            _fixedAccumulator = 0;
            SceneManager.SetActive("");
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Drop();
            Random.Reset();
            QuitRequested = false;
            ResetServices();
        }

        static partial void ResetServices();

        internal static bool HasScene(string name) => _scenes.ContainsKey(name);

        internal static void RequestScene(string name)
        {
            _pendingScene = name;
        }

        internal static void Register(GameObject go)
        {
            _objects.Add(go);
            _components.Add(go.transform);
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            foreach (GameObject go in _objects.ToArray())
            {
                if (!go.IsDestroyed && !go.IsAsset)
                {
                    yield return go;
                }
            }
        }

        internal static IEnumerable<Object> FindLive(Type type)
        {
            foreach (Component component in _components.ToArray())
            {
                if (type.IsInstanceOfType(component) && IsLive(component) && component.gameObject.activeInHierarchy)
                {
                    yield return component;
                }
            }
        }

        internal static void ComponentAdded(Component component)
        {
            _components.Add(component);
            GameObject go = component.gameObject;
            if (_buildDepth == 0 && go.activeInHierarchy && !go.IsAsset)
            {
                Awaken(component);
            }
        }

        internal static void BeginBuild()
        {
            _buildDepth++;
        }

        // Ends a build (scene builder or copy); at the outermost level Awake runs on what it made.
        internal static void EndBuild(IEnumerable<GameObject> made)
        {
            _buildDepth--;
            if (_buildDepth == 0)
            {
                foreach (GameObject go in made)
                {
                    AwakenTree(go);
                }
            }
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            bool isActive = go.activeInHierarchy;
            if (isActive && !wasActive && _buildDepth == 0 && !go.IsAsset)
            {
                AwakenTree(go);
            }
            else if (wasActive && !isActive)
            {
                StopCoroutinesBelow(go.transform);
            }
        }

        internal static void ScheduleDestroy(Object target, float delay)
        {
            _destroys.Add((target, Time.Clock + Math.Max(0f, delay)));
        }

        // The scripts destroy GameObjects and their own components (never a Transform or an asset).
        internal static void DestroyNow(Object target)
        {
            if (Object.IsNull(target) || target.Dying)
            {
                return;
            }
            target.Dying = true;
            if (target is GameObject go)
            {
                DestroyTree(go);
                go.transform.DetachFromParent();
            }
            else
            {
                var component = (Component)target;
                SendOnDestroy(component);
                component.gameObject.Components.Remove(component);
                Forget(component);
            }
        }

        internal static void RunOnMainThread(Action body)
        {
            var task = new Task(body);
            task.Start(_scheduler);
            _scheduler.RunPending();
            if (task.IsFaulted)
            {
                ExceptionDispatchInfo.Capture(task.Exception.InnerException).Throw();
            }
        }

        private static void RunFrame()
        {
            RunStarts();
            _fixedAccumulator += Time.deltaTime;
            while (_fixedAccumulator >= Time.fixedDeltaTime - 1e-5)
            {
                _fixedAccumulator -= Time.fixedDeltaTime;
                Time.InFixedStep = true;
                ForEachRunning(mb => Messages.Lifecycle(mb, "FixedUpdate"));
                Physics.Step(Time.fixedDeltaTime, _components.ToArray());
                Time.InFixedStep = false;
            }
            Action[] actions = _actions.ToArray();
            _actions.Clear();
            foreach (Action action in actions)
            {
                Messages.Guard(action);
            }
            ForEachRunning(mb => Messages.Lifecycle(mb, "Update"));
            Coroutines.RunFrame();
            foreach (Component component in _components.ToArray())
            {
                if (IsLive(component) && component.gameObject.activeInHierarchy
                    && (!(component is Behaviour behaviour) || behaviour.enabled))
                {
                    Messages.Guard(component.EngineUpdate);
                }
            }
            Coroutines.RunEndOfFrame();
            RunDueDestroys();
            if (_pendingScene != null)
            {
                LoadPendingScene();
            }
        }

        private static void RunStarts()
        {
            for (int round = 0; round < 100; round++)
            {
                bool any = false;
                foreach (Component component in _components.ToArray())
                {
                    if (component is MonoBehaviour mb && mb.Awoken && !mb.Started && IsLive(mb) && mb.isActiveAndEnabled)
                    {
                        mb.Started = true;
                        any = true;
                        if (Messages.Call(mb, "Start", null, out _) is System.Collections.IEnumerator routine)
                        {
                            Coroutines.Start(mb, routine);
                        }
                    }
                }
                if (!any)
                {
                    return;
                }
            }
        }

        private static void ForEachRunning(Action<MonoBehaviour> action)
        {
            foreach (Component component in _components.ToArray())
            {
                if (component is MonoBehaviour mb && mb.Started && IsLive(mb) && mb.isActiveAndEnabled)
                {
                    action(mb);
                }
            }
        }

        private static void RunDueDestroys()
        {
            double now = Time.Clock + 1e-6;
            var due = _destroys.FindAll(entry => entry.Due <= now);
            _destroys.RemoveAll(entry => entry.Due <= now);
            foreach ((Object target, double _) in due)
            {
                DestroyNow(target);
            }
        }

        private static void LoadPendingScene()
        {
            string name = _pendingScene;
            _pendingScene = null;
            foreach (GameObject go in _objects.ToArray())
            {
                if (!go.IsDestroyed && go.transform.parent == null && !go.KeptOnLoad && !go.IsAssetRoot)
                {
                    DestroyNow(go);
                }
            }
            SceneManager.SetActive(name);
            BeginBuild();
            try
            {
                _scenes[name]();
            }
            finally
            {
                EndBuild(_objects.FindAll(go => go.transform.parent == null));
            }
        }

        private static bool IsLive(Component component) => !component.IsDestroyed && !component.gameObject.IsAsset;

        private static void Awaken(Component component)
        {
            if (component.Awoken)
            {
                return;
            }
            component.Awoken = true;
            if (component is MonoBehaviour mb)
            {
                Messages.Lifecycle(mb, "Awake");
            }
        }

        private static void AwakenTree(GameObject go)
        {
            if (go.IsDestroyed || !go.activeInHierarchy || go.IsAsset)
            {
                return;
            }
            foreach (Component component in go.Components.ToArray())
            {
                if (!component.IsDestroyed && go.activeInHierarchy)
                {
                    Awaken(component);
                }
            }
            foreach (Transform child in new List<Transform>(go.transform.Children))
            {
                AwakenTree(child.gameObject);
            }
        }

        private static void StopCoroutinesBelow(Transform transform)
        {
            foreach (Component component in transform.gameObject.Components)
            {
                if (component is MonoBehaviour mb)
                {
                    Coroutines.Stop(mb);
                }
            }
            foreach (Transform child in transform.Children)
            {
                StopCoroutinesBelow(child);
            }
        }

        private static void DestroyTree(GameObject go)
        {
            go.Dying = true;
            foreach (Component component in go.Components.ToArray())
            {
                SendOnDestroy(component);
            }
            foreach (Transform child in new List<Transform>(go.transform.Children))
            {
                if (!child.gameObject.IsDestroyed)
                {
                    DestroyTree(child.gameObject);
                }
            }
            foreach (Component component in go.Components)
            {
                Forget(component);
            }
            go.IsDestroyed = true;
            _objects.Remove(go);
        }

        private static void SendOnDestroy(Component component)
        {
            if (component is MonoBehaviour mb && mb.Awoken && !mb.DestroyMessageSent)
            {
                mb.DestroyMessageSent = true;
                Messages.Lifecycle(mb, "OnDestroy");
            }
        }

        private static void Forget(Component component)
        {
            if (component is MonoBehaviour mb)
            {
                Coroutines.Forget(mb);
            }
            component.IsDestroyed = true;
            _components.Remove(component);
        }
    }
}
