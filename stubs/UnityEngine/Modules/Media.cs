// Stand-in for the Unity engine: fonts, sprites, audio clips and sources, text meshes, canvas groups (no output).
using System;

namespace UnityEngine
{
    public class Font : Object
    {
        public Font(string name)
        {
            this.name = name;
        }
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height)
        {
        }
    }

    public class Sprite : Object
    {
        private Sprite()
        {
        }

        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { rect = rect, name = texture.name };
        }
    }

    public class AudioClip : Object
    {
        private AudioClip()
        {
        }

        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            // Keeps only a name and a length, with no sample data; channels and stream are
            // ignored.
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip _clip;
        [SerializeField] private float _volume = 1f;
        [SerializeField] private float _pitch = 1f;
        [SerializeField] private bool _loop;
        private bool _isPlaying;
        private float _playedTime;

        public AudioClip clip
        {
            get { return _clip; }
            set { _clip = value; }
        }

        public float volume
        {
            get { return _volume; }
            set { _volume = Mathf.Clamp01(value); }
        }

        public float pitch
        {
            get { return _pitch; }
            set { _pitch = value; }
        }

        public bool loop
        {
            get { return _loop; }
            set { _loop = value; }
        }

        public bool isPlaying
        {
            get { return _isPlaying; }
        }

        public void Play()
        {
            _isPlaying = true;
            _playedTime = 0f;
        }

        public void Stop()
        {
            _isPlaying = false;
        }

        // Audio runs on real time: a clip that does not loop stops once its length has played.
        internal override void EngineUpdate()
        {
            if (!_isPlaying || _loop || _clip == null)
            {
                return;
            }

            _playedTime += Time.unscaledDeltaTime * Math.Abs(_pitch);
            if (_playedTime >= _clip.length)
            {
                _isPlaying = false;
            }
        }
    }

    public class TextMesh : Component
    {
        [SerializeField] private string _text = "";

        public string text
        {
            get { return _text; }
            set { _text = value ?? ""; }
        }
    }

    public class CanvasGroup : Behaviour
    {
        [SerializeField] private float _alpha = 1f;

        public float alpha
        {
            get { return _alpha; }
            set { _alpha = Mathf.Clamp01(value); }
        }
    }
}
