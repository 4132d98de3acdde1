// Stand-in for the Unity engine: Mathf helpers.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float PI = MathF.PI;
        public const float Deg2Rad = MathF.PI / 180f;
        public const float Rad2Deg = 180f / MathF.PI;

        public static float Abs(float f) => MathF.Abs(f);
        public static float Min(float a, float b) => a < b ? a : b;
        public static int Min(int a, int b) => a < b ? a : b;
        public static float Max(float a, float b) => a > b ? a : b;
        public static int Max(int a, int b) => a > b ? a : b;
        public static float Pow(float f, float p) => MathF.Pow(f, p);
        public static float Sin(float f) => MathF.Sin(f);
        public static float Cos(float f) => MathF.Cos(f);
        public static int FloorToInt(float f) => (int)MathF.Floor(f);
        public static int CeilToInt(float f) => (int)MathF.Ceiling(f);
        public static float Clamp01(float value) => value < 0f ? 0f : value > 1f ? 1f : value;

        // Exact step of a critically damped spring whose stiffness comes from smoothTime; the result
        // never passes the target.
        internal static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime,
            float deltaTime)
        {
            if (deltaTime <= 0f)
            {
                return current;
            }
            float omega = 2f / MathF.Max(0.0001f, smoothTime);
            float offset = current - target;
            float b = currentVelocity + omega * offset;
            float decay = MathF.Exp(-omega * deltaTime);
            float result = target + (offset + b * deltaTime) * decay;
            currentVelocity = (currentVelocity - omega * b * deltaTime) * decay;
            if (current > target ? result < target : current < target && result > target)
            {
                result = target;
                currentVelocity = 0f;
            }
            return result;
        }
    }
}
