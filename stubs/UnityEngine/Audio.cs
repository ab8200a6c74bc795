// Stand-in for Unity's audio (UnityEngine.AudioSource, AudioClip, AudioListener, UnityEngine.Audio.AudioMixer and
// AudioMixerGroup). No sound is played: a source keeps what is set and answers isPlaying from the clock
// (Time.unscaledTime, since sound does not slow with timeScale), playing until its clip's length, divided by the
// pitch, has passed unless it loops. Clips are missing art: a blank clip lasts 0 s unless a builder gives a length.
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        // Unity reads the length from the sound data; here a builder sets it (StandIn), else it is 0.
        public float length { get; internal set; }
    }

    public class AudioSource : Behaviour
    {
        private AudioClip m_Clip;
        private bool m_Playing;
        private float m_Start;      // unscaled time at which playback position 0 was (or would have been) heard
        private int m_StartFrame;
        private float m_OneShotsEnd = float.NegativeInfinity;

        public AudioClip clip
        {
            get => m_Clip;
            set
            {
                m_Clip = value;
                m_Playing = false;
            }
        }

        public float volume { get; set; } = 1f;

        public float pitch { get; set; } = 1f;

        public bool loop { get; set; }

        public float spatialBlend { get; set; }

        public float spread { get; set; }

        public AudioMixerGroup outputAudioMixerGroup { get; set; }

        public bool isPlaying
        {
            get
            {
                Settle();
                return m_Playing || Time.unscaledTime < m_OneShotsEnd;
            }
        }

        public void Play()
        {
            PlayDelayed(0f);
        }

        public void PlayDelayed(float delay)
        {
            if (m_Clip == null)
            {
                return;
            }
            m_Playing = true;
            m_Start = Time.unscaledTime + delay;
            m_StartFrame = Time.frameCount;
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        // A one-shot leaves clip and time alone; the source counts as playing while it lasts.
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null)
            {
                m_OneShotsEnd = Mathf.Max(m_OneShotsEnd, Time.unscaledTime + clip.length / Rate());
            }
        }

        public void Stop()
        {
            m_Playing = false;
            m_OneShotsEnd = float.NegativeInfinity;
        }

        private float Rate() => Mathf.Max(Mathf.Abs(pitch), 0.0001f);

        private float ClipLength() => m_Clip != null ? m_Clip.length : 0f;

        private float Position() => (Time.unscaledTime - m_Start) * Rate();

        // As in Unity, a sound that was started is playing at least until the end of that frame.
        private void Settle()
        {
            if (m_Playing && !loop && Time.frameCount != m_StartFrame && Position() >= ClipLength())
            {
                m_Playing = false;
            }
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;

        public static bool pause { get; set; }

        internal static void Reset()
        {
            volume = 1f;
            pause = false;
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> m_Values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            m_Values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return m_Values.TryGetValue(name, out value);
        }
    }

    public class AudioMixerGroup : Object
    {
    }
}
