// Stand-in for the Unity engine: cameras, renderers, materials, particle systems and quality levels (nothing is drawn).
using System;

namespace UnityEngine
{
    public enum ParticleSystemSimulationSpace
    {
        Local,
        World,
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
        [SerializeField] private Color _color = Color.white;
        [SerializeField] private Vector2 _mainTextureScale = Vector2.one;
        [SerializeField] private Vector2 _mainTextureOffset = Vector2.zero;

        public Material(Material source)
        {
            name = source.name;
            _color = source._color;
            _mainTextureScale = source._mainTextureScale;
            _mainTextureOffset = source._mainTextureOffset;
        }

        internal Material(string name)
        {
            this.name = name;
        }

        public Color color
        {
            get { return _color; }
            set { _color = value; }
        }

        public Vector2 mainTextureScale
        {
            get { return _mainTextureScale; }
            set { _mainTextureScale = value; }
        }

        public Vector2 mainTextureOffset
        {
            get { return _mainTextureOffset; }
            set { _mainTextureOffset = value; }
        }
    }

    public class Renderer : Component
    {
        [SerializeField] private Material _sharedMaterial;
        private Material _material;

        // Like the engine: the first read makes this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (_material == null)
                {
                    _material = _sharedMaterial != null
                        ? new Material(_sharedMaterial) { name = _sharedMaterial.name + " (Instance)" }
                        : new Material("Default-Material (Instance)");
                    _sharedMaterial = _material;
                }

                return _material;
            }
            set
            {
                _material = value;
                _sharedMaterial = value;
            }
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

    public class MeshRenderer : Renderer
    {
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

        public void Play(bool withChildren = true)
        {
            foreach (var system in Affected(withChildren))
            {
                system._isPlaying = true;
            }
        }

        public void Stop(bool withChildren = true)
        {
            foreach (var system in Affected(withChildren))
            {
                system._isPlaying = false;
            }
        }

        private ParticleSystem[] Affected(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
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
            get { return (string[])_names.Clone(); }
        }

        public static int GetQualityLevel()
        {
            return _level;
        }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true)
        {
            _level = Math.Clamp(index, 0, _names.Length - 1);
        }

        internal static void Reset()
        {
            _level = _names.Length - 1;
        }
    }
}
