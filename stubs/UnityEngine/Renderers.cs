// Stands in for Unity's rendering, physics-2D, particle and audio components: data holders that keep their state.
namespace UnityEngine
{
    public class Renderer : Component
    {
        Material _material;

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }

        public Material material
        {
            get
            {
                if (_material == null)
                {
                    _material = new Material(Shader.Find("Standard"));
                }
                return _material;
            }
            set { _material = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
    }

    public class MeshFilter : Component
    {
        Mesh _mesh;

        public Mesh mesh
        {
            get
            {
                if (_mesh == null)
                {
                    _mesh = new Mesh();
                }
                return _mesh;
            }
            set { _mesh = value; }
        }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);
    }

    public class ParticleSystem : Component
    {
        float _start;
        bool _loop = true;

        internal override void Awaken()
        {
            Play();
        }

        public bool loop
        {
            get { return _loop; }
            set
            {
                if (_loop && !value)
                {
                    _start = Time.time - startDelay;
                }
                _loop = value;
            }
        }

        public float duration { get; set; } = 5f;
        public float startLifetime { get; set; } = 1f;
        public float startDelay { get; set; }
        public Color startColor { get; set; } = Color.white;
        public bool enableEmission { get; set; } = true;
        public bool isPlaying { get; private set; }
        internal MinMaxCurve Rate = new MinMaxCurve { constantMax = 10f };

        public EmissionModule emission
        {
            get { return new EmissionModule(this); }
        }

        public void Play()
        {
            isPlaying = true;
            _start = Time.time;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public bool IsAlive()
        {
            // No particles are simulated, so liveness is worked out from the play time alone. With
            // the defaults (delay 0, duration 5, lifetime 1), a non-looping system played at time
            // 2 stays alive until time 8. Unity's IsAlive instead checks whether the system still
            // has live particles.
            return isPlaying && (loop || Time.time < _start + startDelay + duration + startLifetime);
        }

        public struct MinMaxCurve
        {
            public float constantMin;
            public float constantMax;
        }

        public struct EmissionModule
        {
            readonly ParticleSystem _system;

            internal EmissionModule(ParticleSystem system)
            {
                _system = system;
            }

            public bool enabled
            {
                get { return _system.enableEmission; }
                set { _system.enableEmission = value; }
            }

            public MinMaxCurve rate
            {
                get { return _system.Rate; }
                set { _system.Rate = value; }
            }
        }
    }

    public class AudioSource : Behaviour
    {
        bool _playing;
        float _start;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;

        internal override void Awaken()
        {
            if (playOnAwake && clip != null)
            {
                Play();
            }
        }

        public bool isPlaying
        {
            get { return _playing && clip != null && (loop || Time.time < _start + clip.length); }
        }

        public void Play()
        {
            _playing = true;
            _start = Time.time;
        }

        public void Stop()
        {
            _playing = false;
        }
    }
}
