// Stand-in for Unity's UnityEngine.Component and UnityEngine.Behaviour: a part of a GameObject (made only through
// AddComponent), reaching its object, its transform and the other components. A Behaviour can be enabled and
// disabled; for a MonoBehaviour that calls OnEnable/OnDisable while its object is active, as Unity.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;

        // Lifecycle bookkeeping (Loop): Awake called, OnEnable called without OnDisable since, Start called.
        internal bool m_Awoken;
        internal bool m_EnableCalled;
        internal bool m_Started;

        public GameObject gameObject => m_GameObject;

        public Transform transform => m_GameObject?.m_Transform;

        public string tag
        {
            get => m_GameObject.tag;
            set => m_GameObject.tag = value;
        }

        internal override string GetName() => m_GameObject != null ? m_GameObject.name : base.GetName();

        internal override void SetName(string value)
        {
            if (m_GameObject != null)
            {
                m_GameObject.name = value;
            }
            else
            {
                base.SetName(value);
            }
        }

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();

        public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();

        public T GetComponentInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentInChildren<T>(includeInactive);

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) =>
            m_GameObject.GetComponentsInChildren(type, includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled != value)
                {
                    m_Enabled = value;
                    Loop.EnabledChanged(this);
                }
            }
        }

        public bool isActiveAndEnabled => m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy;
    }
}
