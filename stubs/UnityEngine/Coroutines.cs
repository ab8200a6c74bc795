// Stand-in for Unity's coroutine types: UnityEngine.YieldInstruction, Coroutine, WaitForSeconds (game time),
// WaitForSecondsRealtime (unscaled time), WaitForEndOfFrame, CustomYieldInstruction and AsyncOperation. What a
// coroutine yields decides when the engine (Loop) resumes it: null or anything else, after the next frame's Update;
// WaitForSeconds, once that much game time has passed (after Update); WaitForEndOfFrame, at the end of the frame;
// a Coroutine or an IEnumerator (run as a coroutine), when it ends; an AsyncOperation, when it is done; a
// CustomYieldInstruction, once keepWaiting is false.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait
        {
            Frame,
            Seconds,
            EndOfFrame,
            Routine,
            Operation,
            Custom
        }

        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal string m_MethodName;
        internal bool m_Done;
        internal Wait m_Wait;
        internal object m_WaitOn;
        internal double m_Until;
        internal int m_Frame;
        internal Coroutine m_Nested;
        internal readonly List<Coroutine> m_Waiters = new List<Coroutine>();

        internal Coroutine()
        {
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current => null;

        public bool MoveNext() => keepWaiting;

        public virtual void Reset()
        {
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private float m_WaitUntil = -1f;

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }

        public float waitTime { get; set; }

        public override bool keepWaiting
        {
            get
            {
                if (m_WaitUntil < 0f)
                {
                    m_WaitUntil = Time.realtimeSinceStartup + waitTime;
                }
                bool wait = Time.realtimeSinceStartup < m_WaitUntil;
                if (!wait)
                {
                    Reset();
                }
                return wait;
            }
        }

        public override void Reset()
        {
            m_WaitUntil = -1f;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        private bool m_AllowSceneActivation = true;

        public bool isDone { get; private set; }

        public float progress { get; internal set; }

        // For a scene load: while false, the load stops at progress 0.9 and the scene is not activated.
        public bool allowSceneActivation
        {
            get => m_AllowSceneActivation;
            set => m_AllowSceneActivation = value;
        }

        internal void Complete()
        {
            isDone = true;
            progress = 1f;
        }
    }
}
