// Stand-in for the Unity engine: the virtual clock (Time) and the seeded Random.
using System;

namespace UnityEngine
{
    public static class Time
    {
        private static float _timeScale = 1f;
        private static float _deltaTime;
        private static float _unscaledDeltaTime;

        public static float deltaTime => InFixedStep ? fixedDeltaTime : _deltaTime;
        public static float unscaledDeltaTime => _unscaledDeltaTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float time => (float)Clock;
        public static float realtimeSinceStartup => (float)UnscaledClock;
        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get => _timeScale;
            set
            {
                if (value < 0f)
                {
                    throw new ArgumentException("Time.timeScale can't be negative");
                }
                _timeScale = value;
            }
        }

        internal static double Clock { get; private set; }
        internal static double UnscaledClock { get; private set; }
        internal static bool InFixedStep { get; set; }

        internal static void BeginFrame(float step)
        {
            frameCount++;
            _unscaledDeltaTime = step;
            _deltaTime = step * _timeScale;
            UnscaledClock += step;
            Clock += _deltaTime;
        }

        internal static void Reset()
        {
            frameCount = 0;
            Clock = 0;
            UnscaledClock = 0;
            _deltaTime = 0f;
            _unscaledDeltaTime = 0f;
            _timeScale = 1f;
            fixedDeltaTime = 0.02f;
            InFixedStep = false;
        }
    }

    public static class Random
    {
        internal const int DefaultSeed = 12345;
        private static System.Random _generator = new System.Random(DefaultSeed);

        // In [0, 1], both ends included.
        public static float value => (float)(_generator.Next() / (double)(int.MaxValue - 1));

        public static void InitState(int seed)
        {
            _generator = new System.Random(seed);
        }

        public static int Range(int minInclusive, int maxExclusive) =>
            maxExclusive <= minInclusive ? minInclusive : _generator.Next(minInclusive, maxExclusive);

        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + value * (maxInclusive - minInclusive);
    }
}
