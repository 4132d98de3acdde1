// Stand-in for the Unity engine: coroutines, yield instructions and Invoke timers.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            Stack.Push(routine);
        }

        internal MonoBehaviour Owner { get; }
        internal bool Done { get; set; }
        internal bool AtEndOfFrame { get; set; }
        internal int LastFrame { get; set; }
        internal Func<bool> Ready { get; set; }
    }

    public sealed class WaitForSeconds
    {
        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }

        internal float Seconds { get; }
    }

    public sealed class WaitForSecondsRealtime
    {
        public WaitForSecondsRealtime(float time)
        {
            Seconds = time;
        }

        internal float Seconds { get; }
    }

    public sealed class WaitForEndOfFrame
    {
    }

    // Coroutines of an object stop when it is deactivated or destroyed (EngineHost calls Stop/Forget).
    internal sealed class CoroutineScheduler
    {
        private readonly List<Coroutine> _running = new List<Coroutine>();
        private readonly List<Invocation> _invokes = new List<Invocation>();

        public Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (owner.IsDestroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{owner.name}' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(owner, routine);
            _running.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        public void Stop(MonoBehaviour owner)
        {
            foreach (Coroutine coroutine in _running.FindAll(c => c.Owner == (object)owner))
            {
                Finish(coroutine);
            }
        }

        public void Forget(MonoBehaviour owner)
        {
            Stop(owner);
            _invokes.RemoveAll(i => i.Owner == (object)owner);
        }

        public void Clear()
        {
            _running.Clear();
            _invokes.Clear();
        }

        public void AddInvoke(MonoBehaviour owner, string methodName, float delay)
        {
            _invokes.Add(new Invocation(owner, methodName, Time.Clock + Math.Max(0f, delay)));
        }

        public void RunFrame()
        {
            foreach (Invocation invocation in _invokes.FindAll(i => i.Due <= Time.Clock + 1e-6))
            {
                _invokes.Remove(invocation);
                if (!invocation.Owner.IsDestroyed)
                {
                    Messages.Call(invocation.Owner, invocation.MethodName, null, out bool found);
                    if (!found)
                    {
                        Debug.LogError($"Trying to Invoke method: {invocation.Owner.GetType().Name}.{invocation.MethodName} couldn't be called.");
                    }
                }
            }
            foreach (Coroutine coroutine in _running.ToArray())
            {
                if (!coroutine.Done && !coroutine.AtEndOfFrame && coroutine.LastFrame != Time.frameCount
                    && (coroutine.Ready == null || coroutine.Ready()))
                {
                    Advance(coroutine);
                }
            }
        }

        public void RunEndOfFrame()
        {
            foreach (Coroutine coroutine in _running.ToArray())
            {
                if (coroutine.AtEndOfFrame && !coroutine.Done)
                {
                    coroutine.AtEndOfFrame = false;
                    Advance(coroutine);
                }
            }
        }

        // Runs the coroutine to its next yield; a yielded IEnumerator runs nested, to its end, first.
        private void Advance(Coroutine coroutine)
        {
            coroutine.LastFrame = Time.frameCount;
            coroutine.Ready = null;
            while (!coroutine.Done)
            {
                IEnumerator top = coroutine.Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(coroutine);
                    return;
                }
                if (coroutine.Done)
                {
                    return;
                }
                if (!moved)
                {
                    coroutine.Stack.Pop();
                    if (coroutine.Stack.Count == 0)
                    {
                        Finish(coroutine);
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    coroutine.Stack.Push(nested);
                    continue;
                }
                Wait(coroutine, current);
                return;
            }
        }

        // null and numbers wait one frame.
        private static void Wait(Coroutine coroutine, object instruction)
        {
            // Any other value, a yielded Coroutine included, waits just one frame here, unlike
            // Unity, where yielding a Coroutine waits until that coroutine has finished.
            switch (instruction)
            {
                case WaitForSeconds wait:
                    double due = Time.Clock + wait.Seconds - 1e-6;
                    coroutine.Ready = () => Time.Clock >= due;
                    break;
                case WaitForSecondsRealtime wait:
                    double realDue = Time.UnscaledClock + wait.Seconds - 1e-6;
                    coroutine.Ready = () => Time.UnscaledClock >= realDue;
                    break;
                case WaitForEndOfFrame _:
                    coroutine.AtEndOfFrame = true;
                    break;
            }
        }

        private void Finish(Coroutine coroutine)
        {
            coroutine.Done = true;
            coroutine.Stack.Clear();
            _running.Remove(coroutine);
        }

        private sealed record Invocation(MonoBehaviour Owner, string MethodName, double Due);
    }
}
