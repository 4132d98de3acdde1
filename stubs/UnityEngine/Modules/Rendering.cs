// Stand-in for the Unity engine: cameras, renderers, materials, particle systems and quality levels (nothing is drawn).
using System;

namespace UnityEngine
{
    public enum ParticleSystemSimulationSpace
    {
        Local,
        Custom
    }

    public class Camera : Behaviour
    {
        // The first enabled camera on an active object tagged "MainCamera", in creation order.
        public static Camera main
        {
            get
            {
                foreach (var camera in Object.FindObjectsOfType<Camera>())
                {
                    if (camera.enabled && camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }

                return null;
            }
        }
    }

    public class Material : Object
    {
        internal Material(string name)
        {
            this.name = name;
        }

        public Vector2 mainTextureScale { get; set; } = Vector2.one;

        public Vector2 mainTextureOffset { get; set; }
    }

    public class Renderer : Component
    {
        private Material _material;

        // Like the engine: the first read gives this renderer its own material.
        public Material material
        {
            get { return _material ?? (_material = new Material("Default-Material (Instance)")); }
        }

        // A unit mesh: centred on the transform, sized by its world scale.
        public Bounds bounds
        {
            get
            {
                var scale = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Math.Abs(scale.x), Math.Abs(scale.y), Math.Abs(scale.z)));
            }
        }
    }

    public class ParticleSystem : Component
    {
        [SerializeField] private ParticleSystemSimulationSpace _simulationSpace = ParticleSystemSimulationSpace.Local;
        [SerializeField] private Transform _customSimulationSpace;
        private bool _isPlaying;

        public bool isPlaying
        {
            get { return _isPlaying; }
        }

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        // Like the engine's default, both reach the child systems too.
        public void Play()
        {
            SetPlaying(true);
        }

        public void Stop()
        {
            SetPlaying(false);
        }

        private void SetPlaying(bool playing)
        {
            foreach (var system in GetComponentsInChildren<ParticleSystem>(true))
            {
                system._isPlaying = playing;
            }
        }

        // A view over the system: its setters write straight into the system.
        public struct MainModule
        {
            private readonly ParticleSystem _system;

            internal MainModule(ParticleSystem system)
            {
                _system = system;
            }

            public ParticleSystemSimulationSpace simulationSpace
            {
                get { return _system._simulationSpace; }
                set { _system._simulationSpace = value; }
            }

            public Transform customSimulationSpace
            {
                get { return _system._customSimulationSpace; }
                set { _system._customSimulationSpace = value; }
            }
        }
    }

    public static class QualitySettings
    {
        private static readonly string[] _names = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        private static int _level = _names.Length - 1;

        public static string[] names
        {
            get { return _names; }
        }

        public static int GetQualityLevel()
        {
            return _level;
        }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            _level = Math.Clamp(index, 0, _names.Length - 1);
        }

        internal static void Reset()
        {
            _level = _names.Length - 1;
        }
    }
}
