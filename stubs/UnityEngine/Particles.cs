// Stand-in for Unity's UnityEngine.ParticleSystem (with its main module) and the legacy
// ParticleEmitter. No particle is made or drawn: a system keeps its settings and answers isPlaying and time from game
// time (Time.time); it loops, as Unity's default, so it plays until stopped. Play/Stop/Clear reach the child systems
// too, as in Unity.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        private float m_Duration = 5f;
        private bool m_Playing;
        private float m_Start;

        public struct MainModule
        {
            private readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public float duration
            {
                get => system.m_Duration;
                set => system.m_Duration = value;
            }
        }

        public MainModule main => new MainModule(this);

        public bool isPlaying => m_Playing;

        public float time
        {
            get
            {
                if (!isPlaying)
                {
                    return 0f;
                }
                float elapsed = Time.time - m_Start;
                return m_Duration > 0f ? elapsed % m_Duration : elapsed;
            }
            set => m_Start = Time.time - value;
        }

        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                if (!system.isPlaying)
                {
                    system.m_Playing = true;
                    system.m_Start = Time.time;
                }
            }
        }

        public void Stop(bool withChildren = true)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                system.m_Playing = false;
            }
        }

        // There are no particles to remove.
        public void Clear(bool withChildren = true)
        {
        }

        private ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
        }
    }

    // The legacy particle emitter (Unity 4): emit switches the emission on and off.
    public class ParticleEmitter : Component
    {
        public bool emit { get; set; } = true;
    }
}
