// Stand-in for the Unity engine: the virtual clock (Time) and the seeded Random.
namespace UnityEngine
{
    public static class Time
    {
        private static float _deltaTime;

        public static float deltaTime => InFixedStep ? fixedDeltaTime : _deltaTime;
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// This is fixed at 0.02 and has no setter. Unity's default is also 0.02, but there it can
        /// be set.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
        public static float realtimeSinceStartup => (float)UnscaledClock;
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;

        internal static double Clock { get; private set; }
        internal static double UnscaledClock { get; private set; }
        internal static bool InFixedStep { get; set; }

        internal static void BeginFrame(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            _deltaTime = step * timeScale;
            UnscaledClock += step;
            Clock += _deltaTime;
        }

        internal static void Reset()
        {
            frameCount = 0;
            Clock = 0;
            UnscaledClock = 0;
            _deltaTime = 0f;
            unscaledDeltaTime = 0f;
            timeScale = 1f;
            InFixedStep = false;
        }
    }

    public static class Random
    {
        /// <summary>
        /// Every run and every Reset replay one fixed sequence. Unity seeds its generator
        /// differently at each start.
        /// </summary>
        private const int Seed = 12345;
        private static System.Random _generator = new System.Random(Seed);

        // In [0, 1], both ends included.
        public static float value => (float)(_generator.Next() / (double)(int.MaxValue - 1));

        public static int Range(int minInclusive, int maxExclusive) =>
            maxExclusive <= minInclusive ? minInclusive : _generator.Next(minInclusive, maxExclusive);

        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + value * (maxInclusive - minInclusive);

        internal static void Reset()
        {
            _generator = new System.Random(Seed);
        }
    }
}
