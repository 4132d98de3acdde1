// Stand-in for the Unity engine: Input (keys, axes and touches the host sets for the next frame).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27
    }

    public enum TouchPhase
    {
        Moved = 1,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        private static readonly Dictionary<string, float> _axes = new Dictionary<string, float>();
        private static HashSet<KeyCode> _nextKeys = new HashSet<KeyCode>();
        private static HashSet<KeyCode> _keys = new HashSet<KeyCode>();
        private static Touch[] _nextTouches = Array.Empty<Touch>();

        public static Touch[] touches { get; private set; } = Array.Empty<Touch>();

        public static bool GetKeyDown(KeyCode key) => _keys.Contains(key);

        public static float GetAxis(string axisName) => _axes.TryGetValue(axisName, out float value) ? value : 0f;

        internal static void PressKey(KeyCode key)
        {
            _nextKeys.Add(key);
        }

        internal static void SetAxis(string axis, float value)
        {
            _axes[axis] = value;
        }

        internal static void SetTouches(Touch[] touches)
        {
            _nextTouches = touches;
        }

        internal static void BeginFrame()
        {
            _keys = _nextKeys;
            _nextKeys = new HashSet<KeyCode>();
            touches = _nextTouches;
            _nextTouches = Array.Empty<Touch>();
        }

        internal static void Reset()
        {
            _axes.Clear();
            _nextKeys.Clear();
            _keys.Clear();
            _nextTouches = Array.Empty<Touch>();
            touches = Array.Empty<Touch>();
        }
    }
}
