// Stand-in for the Unity engine: small value types (Color, Rect, Bounds, LayerMask, Space).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1
    }

    [Serializable]
    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color clear => new Color(0f, 0f, 0f, 0f);
        public static Color white => new Color(1f, 1f, 1f, 1f);
        public static Color red => new Color(1f, 0f, 0f, 1f);
        public static Color green => new Color(0f, 1f, 0f, 1f);
    }

    [Serializable]
    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public Vector2 size => new Vector2(width, height);
    }

    [Serializable]
    public struct Bounds
    {
        public Vector3 center;
        public Vector3 extents;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            extents = size * 0.5f;
        }

        public Vector3 size => extents * 2f;

        public Vector3 min => center - extents;
        public Vector3 max => center + extents;

        // Slab test; distance along the normalized direction to the entry point (0 when inside).
        internal bool IntersectRay(Vector3 origin, Vector3 direction, out float distance)
        {
            distance = 0f;
            float tMin = 0f;
            float tMax = float.PositiveInfinity;
            Vector3 lo = min;
            Vector3 hi = max;
            for (int i = 0; i < 3; i++)
            {
                if (MathF.Abs(direction[i]) < 1e-8f)
                {
                    if (origin[i] < lo[i] || origin[i] > hi[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (lo[i] - origin[i]) / direction[i];
                float t2 = (hi[i] - origin[i]) / direction[i];
                tMin = MathF.Max(tMin, MathF.Min(t1, t2));
                tMax = MathF.Min(tMax, MathF.Max(t1, t2));
                if (tMin > tMax)
                {
                    return false;
                }
            }
            distance = tMin;
            return true;
        }
    }

    [Serializable]
    public struct LayerMask
    {
        /// <summary>
        /// This starts empty, so even Unity's built-in names, such as Default (0) or UI (5), give
        /// -1 until SetName registers them.
        /// </summary>
        private static readonly Dictionary<string, int> _layers = new Dictionary<string, int>();

        [SerializeField]
        private int _mask;

        public static implicit operator int(LayerMask mask) => mask._mask;
        public static implicit operator LayerMask(int mask) => new LayerMask { _mask = mask };

        public static int NameToLayer(string layerName) => _layers.TryGetValue(layerName, out int layer) ? layer : -1;

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string layerName in layerNames)
            {
                int layer = NameToLayer(layerName);
                if (layer >= 0)
                {
                    mask |= 1 << layer;
                }
            }
            return mask;
        }

        internal static void SetName(int layer, string name)
        {
            _layers[name] = layer;
        }
    }
}
