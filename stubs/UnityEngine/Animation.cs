// Stand-in for Unity's legacy animation (UnityEngine.Animation, AnimationState, AnimationClip, WrapMode) and for the
// Animator with AnimatorStateInfo. Nothing moves: the animation curves are missing art. A clip is a blank with a
// length (0 unless a builder gives one); a playing state's time advances with game time (Time.time), computed when
// asked, and the state stops at its end unless it loops (Loop, PingPong) or holds (ClampForever). A name that was
// never added answers a blank state of length 0, so playing it ends at once. The Animator keeps its parameters and
// the state last played; there is no state machine behind it.
// A clip's events (AddEvent, as the clip asset holds them) are sent after Update, as Unity's animation update does:
// each event whose time the playing state passed since the last frame calls the method of that name on every script
// of the Animation's object (any access, as SendMessage); a looping state sends them again each loop.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }

    public class AnimationClip : Object
    {
        // Unity reads the length from the clip's curves; here a builder sets it (StandIn), else it is 0.
        public float length { get; internal set; }

        public WrapMode wrapMode { get; set; }

        internal readonly List<AnimationEvent> m_Events = new List<AnimationEvent>();

        public void AddEvent(AnimationEvent evt) => m_Events.Add(evt);
    }

    public class AnimationEvent
    {
        public float time { get; set; }

        public string functionName { get; set; }
    }

    public class AnimationState
    {
        private float baseTime;
        private float anchor;
        private int startFrame;
        private bool playing;
        private float stateSpeed = 1f;
        private readonly Animation owner;
        // The events from this time on are still to be sent; up to eventsEnd once the state has stopped.
        private float eventsFrom;
        private float eventsEnd;

        private static readonly List<AnimationState> s_Sending = new List<AnimationState>();

        internal AnimationState(string name, AnimationClip clip, WrapMode wrapMode, Animation owner)
        {
            this.name = name;
            this.clip = clip;
            this.wrapMode = wrapMode;
            this.owner = owner;
        }

        public string name { get; set; }

        public AnimationClip clip { get; }

        public float length => clip != null ? clip.length : 0f;

        public WrapMode wrapMode { get; set; }

        public float speed
        {
            get => stateSpeed;
            set
            {
                Settle();
                baseTime = Raw();
                anchor = Time.time;
                stateSpeed = value;
            }
        }

        public float time
        {
            get
            {
                Settle();
                float t = Raw();
                return wrapMode == WrapMode.ClampForever ? Mathf.Clamp(t, 0f, length) : t;
            }
            set
            {
                Settle();
                baseTime = eventsFrom = value;
                anchor = Time.time;
                startFrame = Time.frameCount;
            }
        }

        public bool enabled
        {
            get
            {
                Settle();
                return playing;
            }
            set
            {
                Settle();
                if (value != playing)
                {
                    baseTime = Raw();
                    anchor = Time.time;
                    startFrame = Time.frameCount;
                    playing = value;
                    eventsFrom = eventsEnd = baseTime;
                    if (playing && clip != null && clip.m_Events.Count > 0 && !s_Sending.Contains(this))
                    {
                        s_Sending.Add(this);
                    }
                }
            }
        }

        internal void Stop()
        {
            eventsEnd = eventsFrom;
            playing = false;
            baseTime = 0f;
            anchor = Time.time;
        }

        private float Raw() => playing ? baseTime + (Time.time - anchor) * stateSpeed : baseTime;

        // Once (and Default): at its end the state stops and its time goes back to the start, as in Unity,
        // where that happens in the animation update at the end of a frame: so not in the frame it was started in.
        private void Settle()
        {
            if (!playing || Time.frameCount == startFrame
                || wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever)
            {
                return;
            }
            float t = Raw();
            if (length <= 0f || (stateSpeed > 0f && t >= length) || (stateSpeed < 0f && t <= 0f))
            {
                Stop();
                eventsEnd = stateSpeed > 0f ? length + 1E-4f : -1E-4f;
            }
        }

        // Called by the player loop after Update.
        internal static void SendEvents()
        {
            foreach (AnimationState state in s_Sending.ToArray())
            {
                state.Send();
            }
        }

        // The events between eventsFrom and the state's time now (in the direction it plays): a stopped state sends
        // those up to where it stopped, then leaves the list.
        private void Send()
        {
            Settle();
            float from = eventsFrom;
            float to = playing ? Raw() : eventsEnd;
            if (wrapMode != WrapMode.Loop)
            {
                to = Mathf.Clamp(to, -1E-4f, length + 1E-4f);
            }
            eventsFrom = to;
            if (!playing || owner == null)
            {
                s_Sending.Remove(this);
            }
            if (owner == null)
            {
                return;
            }
            bool loops = wrapMode == WrapMode.Loop && length > 0f;
            foreach (AnimationEvent e in clip.m_Events.ToArray())
            {
                float first = loops ? e.time + length * Mathf.Floor((Mathf.Min(from, to) - e.time) / length) : e.time;
                for (float at = first; at <= Mathf.Max(from, to); at += loops ? length : float.PositiveInfinity)
                {
                    if (from <= to ? at >= from && at < to : at <= from && at > to)
                    {
                        foreach (MonoBehaviour script in owner.GetComponents<MonoBehaviour>())
                        {
                            Loop.Call(script, e.functionName);
                        }
                    }
                }
            }
        }
    }

    public class Animation : Behaviour
    {
        private AnimationClip m_Clip;
        private string[] m_ClipNames = new string[0];
        private AnimationClip[] m_Clips = new AnimationClip[0];
        private WrapMode m_WrapMode;

        // Run-time states belong to this component only: a clone made by Instantiate builds its own from the clips.
        private Dictionary<string, AnimationState> m_States;
        private int m_StatesOwner;

        public AnimationClip clip
        {
            get => m_Clip;
            set
            {
                m_Clip = value;
                if (value != null && !States.ContainsKey(value.name))
                {
                    AddState(value.name, value);
                }
            }
        }

        public WrapMode wrapMode
        {
            get => m_WrapMode;
            set
            {
                m_WrapMode = value;
                foreach (AnimationState state in States.Values)
                {
                    state.wrapMode = value;
                }
            }
        }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState state in States.Values)
                {
                    if (state.enabled)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                if (!States.TryGetValue(name, out state))
                {
                    state = AddState(name, null);
                }
                return state;
            }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            m_ClipNames = Append(m_ClipNames, newName);
            m_Clips = Append(m_Clips, clip);
            AddState(newName, clip);
        }

        public bool Play()
        {
            return m_Clip != null && Play(m_Clip.name);
        }

        // Like Unity: the other states stop; a state that is already playing goes on without rewinding.
        public bool Play(string animation)
        {
            AnimationState target = this[animation];
            foreach (AnimationState state in States.Values)
            {
                if (state != target)
                {
                    state.Stop();
                }
            }
            target.enabled = true;
            return true;
        }

        // No blending here: the fade is instant.
        public void CrossFade(string animation, float fadeLength = 0.3f)
        {
            Play(animation);
        }

        public void Stop()
        {
            foreach (AnimationState state in States.Values)
            {
                state.Stop();
            }
        }

        // Nothing to pose.
        public void Sample()
        {
        }

        public bool IsPlaying(string name)
        {
            AnimationState state;
            return States.TryGetValue(name, out state) && state.enabled;
        }

        private Dictionary<string, AnimationState> States
        {
            get
            {
                if (m_States == null || m_StatesOwner != GetInstanceID())
                {
                    m_States = new Dictionary<string, AnimationState>();
                    m_StatesOwner = GetInstanceID();
                    if (m_Clip != null)
                    {
                        AddState(m_Clip.name, m_Clip);
                    }
                    for (int i = 0; i < m_ClipNames.Length; i++)
                    {
                        AddState(m_ClipNames[i], m_Clips[i]);
                    }
                }
                return m_States;
            }
        }

        private AnimationState AddState(string name, AnimationClip clip)
        {
            WrapMode mode = clip != null && clip.wrapMode != WrapMode.Default ? clip.wrapMode : m_WrapMode;
            AnimationState state = new AnimationState(name, clip, mode, this);
            States[name] = state;
            return state;
        }

        private static T[] Append<T>(T[] array, T item)
        {
            T[] result = new T[array.Length + 1];
            array.CopyTo(result, 0);
            result[array.Length] = item;
            return result;
        }
    }

    public struct AnimatorStateInfo
    {
        internal AnimatorStateInfo(int fullPathHash)
        {
            this.fullPathHash = fullPathHash;
        }

        public int fullPathHash { get; }
    }

    public class Animator : Behaviour
    {
        private float m_Speed = 1f;
        private int m_StateFullPathHash;

        // Parameters belong to this component only (a clone starts from none, like a fresh controller).
        private Dictionary<int, object> m_Parameters;
        private int m_ParametersOwner;

        public float speed
        {
            get => m_Speed;
            set => m_Speed = value;
        }

        // Unity's hash: the CRC-32 of the UTF-8 name.
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in Encoding.UTF8.GetBytes(name))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
                }
            }
            return (int)~crc;
        }

        public void SetBool(int id, bool value) => Parameters[id] = value;
        public bool GetBool(string name) => GetBool(StringToHash(name));
        public bool GetBool(int id) => Get<bool>(id);

        // With no state machine to consume it, a trigger stays set until reset.
        public void SetTrigger(int id) => Parameters[id] = true;
        public void ResetTrigger(string name) => ResetTrigger(StringToHash(name));
        public void ResetTrigger(int id) => Parameters[id] = false;

        // "Layer.State" or a state's short name (then on "Base Layer"). The layer and time arguments are kept by nothing.
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            m_StateFullPathHash = StringToHash(stateName.Contains('.') ? stateName : "Base Layer." + stateName);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(m_StateFullPathHash);
        }

        private T Get<T>(int id)
        {
            object value;
            return Parameters.TryGetValue(id, out value) && value is T typed ? typed : default(T);
        }

        private Dictionary<int, object> Parameters
        {
            get
            {
                if (m_Parameters == null || m_ParametersOwner != GetInstanceID())
                {
                    m_Parameters = new Dictionary<int, object>();
                    m_ParametersOwner = GetInstanceID();
                }
                return m_Parameters;
            }
        }
    }
}
