// Stand-in for Unity's ParticleSystem: its settings as plain state, no particles.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        MinMaxCurve m_StartSpeed = 5f;
        float m_Duration = 5f;
        bool m_Loop = true;
        bool m_SizeOverLifetimeEnabled;
        MinMaxCurve m_SizeOverLifetime = 1f;
        bool playing;
        float playStart;

        public MainModule main => new MainModule(this);
        public SizeOverLifetimeModule sizeOverLifetime => new SizeOverLifetimeModule(this);

        public bool isPlaying => playing && (m_Loop || Time.time - playStart < m_Duration);
        /// <summary>
        /// No particles are emitted in this stub; isPlaying only follows Play, Stop and, when not
        /// looping, the elapsed duration.
        /// </summary>
        public void Play() { playing = true; playStart = Time.time; }
        public void Stop() { playing = false; }

        public struct MinMaxCurve
        {
            public ParticleSystemCurveMode mode;
            public float constantMin, constantMax;

            public MinMaxCurve(float constant) { mode = ParticleSystemCurveMode.Constant; constantMin = constantMax = constant; }
            public MinMaxCurve(float min, float max) { mode = ParticleSystemCurveMode.TwoConstants; constantMin = min; constantMax = max; }

            public float constant { get => constantMax; set => constantMin = constantMax = value; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }

            public MinMaxCurve startSpeed { get => system.m_StartSpeed; set => system.m_StartSpeed = value; }
            public float duration { get => system.m_Duration; set => system.m_Duration = value; }
            public bool loop { get => system.m_Loop; set => system.m_Loop = value; }
        }

        public struct SizeOverLifetimeModule
        {
            readonly ParticleSystem system;
            internal SizeOverLifetimeModule(ParticleSystem system) { this.system = system; }

            public bool enabled { get => system.m_SizeOverLifetimeEnabled; set => system.m_SizeOverLifetimeEnabled = value; }
            public MinMaxCurve size { get => system.m_SizeOverLifetime; set => system.m_SizeOverLifetime = value; }
        }
    }

    public enum ParticleSystemCurveMode { Constant = 0, Curve = 1, TwoCurves = 2, TwoConstants = 3 }
}
