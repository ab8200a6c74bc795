// Stand-in for Unity's UnityEngine.GameObject: a named object holding a Transform and other components, active by
// itself (activeSelf) and through its parents (activeInHierarchy). It belongs to the scene it was made in (the scene
// being loaded, else the active one; a prefab's objects belong to none), and to its parent's scene when parented.
// AddComponent adds first what [RequireComponent] names and, on an active object, calls Awake and OnEnable at once.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf;
        internal SceneData m_Scene;

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool active)
        {
            m_Name = name;
            m_ActiveSelf = active;
            m_Scene = Loop.SceneForNewObjects;
            m_Scene.roots.Add(this);
            AddComponentRaw(typeof(Transform));
        }

        public Transform transform => m_Transform;

        public string tag { get; set; } = "Untagged";

        public int layer { get; set; }

        public SceneManagement.Scene scene => new SceneManagement.Scene(m_Scene);

        #region Activity

        public bool activeSelf => m_ActiveSelf;

        public bool activeInHierarchy => m_ActiveSelf && (m_Transform.m_Parent == null || m_Transform.m_Parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            Loop.ActivityChanged(this, was);
        }

        // Moves this object and its children (a root) to another scene.
        internal void MoveToScene(SceneData scene)
        {
            if (m_Transform.m_Parent == null)
            {
                m_Scene.roots.Remove(this);
                scene.roots.Add(this);
            }
            SetScene(scene);
        }

        internal void SetScene(SceneData scene)
        {
            m_Scene = scene;
            foreach (Transform child in m_Transform.m_Children)
            {
                child.gameObject.SetScene(scene);
            }
        }

        #endregion

        #region Components

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                Type required = require.m_Type0;
                if (!required.IsAbstract && GetComponent(required) == null)
                {
                    AddComponent(required);
                }
            }
            return AddComponentRaw(componentType);
        }

        internal Component AddComponentRaw(Type type)
        {
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                throw new ArgumentException("AddComponent asking for invalid type " + type.FullName);
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            if (c is Transform t)
            {
                if (m_Transform != null)
                {
                    if (m_Transform.GetType() == type)
                    {
                        return m_Transform;
                    }
                    t.ReplaceTransform(m_Transform);
                }
                else
                {
                    m_Components.Add(t);
                }
                m_Transform = t;
                return t;
            }
            m_Components.Add(c);
            Loop.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
            {
                if (c is T found && !c.m_Destroyed)
                {
                    return found;
                }
            }
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c) && !c.m_Destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            Collect(this, typeof(T), false, true, false, found);
            return found.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(this, typeof(T), true, includeInactive, true, found);
            return found.Count > 0 ? found[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(this, typeof(T), true, includeInactive, false, found);
            return found.ToArray();
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            List<Component> found = new List<Component>();
            Collect(this, type, true, includeInactive, false, found);
            return found.ToArray();
        }

        // Depth first, this object first; inactive objects only when asked.
        private static bool Collect<T>(GameObject go, Type type, bool children, bool includeInactive, bool first, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return false;
            }
            foreach (Component c in go.m_Components)
            {
                if (type.IsInstanceOfType(c) && !c.m_Destroyed)
                {
                    found.Add((T)(object)c);
                    if (first)
                    {
                        return true;
                    }
                }
            }
            if (children)
            {
                foreach (Transform child in go.m_Transform.m_Children)
                {
                    if (Collect(child.gameObject, type, true, includeInactive, first, found))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        #endregion

        // An active object by name, or by path ("Parent/Child"; "/Root/Child" from a root).
        public static GameObject Find(string name)
        {
            bool rooted = name.StartsWith("/");
            string[] parts = name.TrimStart('/').Split('/');
            string rest = string.Join("/", parts, 1, parts.Length - 1);
            foreach (GameObject go in Loop.SceneObjects(true))
            {
                if (go.m_Name != parts[0] || (rooted && go.m_Transform.m_Parent != null))
                {
                    continue;
                }
                if (parts.Length == 1)
                {
                    return go;
                }
                Transform t = go.m_Transform.Find(rest);
                if (t != null && t.gameObject.activeInHierarchy)
                {
                    return t.gameObject;
                }
            }
            return null;
        }
    }
}
