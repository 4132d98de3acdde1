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

        public static bool Send(Component target, string name, object value)
        {
            Call(target, name, value, out bool found);
            return found;
        }

        // Calls a method by name (no parameter, or one taking value) and returns its result.
        public static object Call(Component target, string name, object value, out bool found)
        {
            MethodInfo method = Pick(Find(target.GetType(), name), value);
            found = method != null;
            if (method == null)
            {
                return null;
            }
            return Invoke(method, target, method.GetParameters().Length == 0 ? Array.Empty<object>() : new[] { value });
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

        private static object Invoke(MethodInfo method, object target, object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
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

        // Methods with that name on the most derived type that declares any, below the engine's bases.
        private static MethodInfo[] Find(Type type, string name)
        {
            lock (_cache)
            {
                if (_cache.TryGetValue((type, name), out MethodInfo[] cached))
                {
                    return cached;
                }
                var found = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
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
                MethodInfo[] result = found.ToArray();
                _cache[(type, name)] = result;
                return result;
            }
        }
    }

    // Runs the frame, scene builders and queued tasks on the host's thread; continuations that scripts
    // start with ContinueWith (no scheduler given) land here and run within the frame.
    internal sealed class MainThreadScheduler : TaskScheduler
    {
        private readonly ConcurrentQueue<Task> _queue = new ConcurrentQueue<Task>();

        public void RunPending()
        {
            for (int i = 0; i < 100000 && _queue.TryDequeue(out Task task); i++)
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
