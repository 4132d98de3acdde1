// Stand-in for the Unity engine: script messages found by name, and the main-thread task scheduler.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
    internal static class Messages
    {
        private const BindingFlags Declared =
            BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        private static readonly Dictionary<(Type, string), MethodInfo[]> _cache = new Dictionary<(Type, string), MethodInfo[]>();

        public static void Lifecycle(MonoBehaviour target, string name)
        {
            Call(target, name, null, out _);
        }

        // Calls a method by name (no parameter, or one taking value) and returns its result; the
        // script's exception is printed, as in the engine.
        public static object Call(MonoBehaviour target, string name, object value, out bool found)
        {
            MethodInfo method = Pick(Find(target.GetType(), name), value);
            found = method != null;
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(target, method.GetParameters().Length == 0 ? Array.Empty<object>() : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        // Script exceptions are printed and the frame goes on, as in the engine.
        public static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        // A method taking no parameter, or one parameter that value fits (preferred when value is set).
        private static MethodInfo Pick(MethodInfo[] methods, object value)
        {
            MethodInfo fallback = null;
            foreach (MethodInfo method in methods)
            {
                ParameterInfo[] parameters = method.GetParameters();
                if (parameters.Length == 0 && value == null)
                {
                    return method;
                }
                if (parameters.Length == 1 && (value == null
                    ? !parameters[0].ParameterType.IsValueType
                    : parameters[0].ParameterType.IsInstanceOfType(value)))
                {
                    return method;
                }
                if (parameters.Length == 0)
                {
                    fallback = method;
                }
            }
            return fallback;
        }

        // Methods with that name on the most derived type that declares any, below MonoBehaviour.
        private static MethodInfo[] Find(Type type, string name)
        {
            if (_cache.TryGetValue((type, name), out MethodInfo[] cached))
            {
                return cached;
            }
            var found = new List<MethodInfo>();
            for (Type t = type; t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo method in t.GetMethods(Declared))
                {
                    if (method.Name == name && !method.IsGenericMethodDefinition)
                    {
                        found.Add(method);
                    }
                }
                if (found.Count > 0)
                {
                    break;
                }
            }
            return _cache[(type, name)] = found.ToArray();
        }
    }

    // Runs the frame, scene builders and queued tasks on the host's thread; continuations that scripts
    // start with ContinueWith (no scheduler given) land here and run within the frame.
    internal sealed class MainThreadScheduler : TaskScheduler
    {
        private readonly ConcurrentQueue<Task> _queue = new ConcurrentQueue<Task>();

        public void RunPending()
        {
            while (_queue.TryDequeue(out Task task))
            {
                TryExecuteTask(task);
            }
        }

        public void Clear()
        {
            _queue.Clear();
        }

        protected override void QueueTask(Task task)
        {
            _queue.Enqueue(task);
        }

        protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued) => false;

        protected override IEnumerable<Task> GetScheduledTasks() => _queue.ToArray();
    }
}
