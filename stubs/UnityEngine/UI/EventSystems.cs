// Stand-in for Unity's UnityEngine.EventSystems: UIBehaviour, EventSystem (with the work of the StandaloneInputModule
// Unity puts beside it), PointerEventData, RaycastResult and the pointer handler interfaces. Each frame the event
// system reads the pointer from Input (the first touch, else the mouse), raycasts the UI under it through every
// active GraphicRaycaster, and sends enter/exit to the objects the pointer comes onto and leaves (and their parents,
// up to the ones both share) and a click to the object pressed and released under the pointer, as Unity does.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> s_Systems = new List<EventSystem>();

        private GameObject m_Hovered;
        private GameObject m_Pressed;

        // The first enabled event system that is still alive, as Unity keeps them.
        public static EventSystem current
        {
            get
            {
                s_Systems.RemoveAll(s => s == null);
                return s_Systems.Count > 0 ? s_Systems[0] : null;
            }
            set
            {
                if (value != null)
                {
                    s_Systems.Remove(value);
                    s_Systems.Insert(0, value);
                }
            }
        }

        // The mouse pointer.
        public bool IsPointerOverGameObject() => IsPointerOverGameObject(-1);

        // -1 is the mouse, 0 and up the touch with that finger id.
        public bool IsPointerOverGameObject(int pointerId)
        {
            Vector2 position;
            if (!PointerPosition(pointerId, out position))
            {
                return false;
            }
            List<RaycastResult> results = new List<RaycastResult>();
            RaycastAll(new PointerEventData(this) { position = position }, results);
            return results.Count > 0;
        }

        // Every active GraphicRaycaster's hits, the canvas with the highest sorting order first.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            List<GraphicRaycaster> raycasters = new List<GraphicRaycaster>(FindObjectsOfType<GraphicRaycaster>());
            raycasters.RemoveAll(r => !r.IsActive());
            List<GraphicRaycaster> ordered = new List<GraphicRaycaster>();
            foreach (GraphicRaycaster raycaster in raycasters)
            {
                int i = 0;
                while (i < ordered.Count && ordered[i].SortingOrder() >= raycaster.SortingOrder())
                {
                    i++;
                }
                ordered.Insert(i, raycaster);
            }
            foreach (GraphicRaycaster raycaster in ordered)
            {
                raycaster.Raycast(eventData, raycastResults);
            }
        }

        private void OnEnable()
        {
            s_Systems.Add(this);
        }

        private void OnDisable()
        {
            s_Systems.Remove(this);
        }

        private void Update()
        {
            if (current != this)
            {
                return;
            }
            Vector2 position;
            bool pressed;
            bool released;
            if (Input.touchCount > 0)
            {
                Touch touch = Input.GetTouch(0);
                position = touch.position;
                pressed = touch.phase == TouchPhase.Began;
                released = touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled;
            }
            else
            {
                position = Input.mousePosition;
                pressed = Input.GetMouseButtonDown(0);
                released = Input.GetMouseButtonUp(0);
            }
            PointerEventData eventData = new PointerEventData(this) { position = position };
            List<RaycastResult> results = new List<RaycastResult>();
            RaycastAll(eventData, results);
            GameObject target = results.Count > 0 ? results[0].gameObject : null;

            Hover(target, eventData);
            if (pressed)
            {
                m_Pressed = HandlerOf<IPointerClickHandler>(target);
            }
            if (released)
            {
                GameObject clicked = HandlerOf<IPointerClickHandler>(target);
                if (m_Pressed != null && m_Pressed == clicked)
                {
                    Execute<IPointerClickHandler>(clicked, h => h.OnPointerClick(eventData));
                }
                m_Pressed = null;
                if (Input.touchCount > 0)
                {
                    // A lifted finger leaves what it touched.
                    Hover(null, eventData);
                }
            }
        }

        private void Hover(GameObject target, PointerEventData eventData)
        {
            if (m_Hovered == target)
            {
                return;
            }
            Transform common = CommonRoot(m_Hovered, target);
            if (m_Hovered != null)
            {
                for (Transform t = m_Hovered.transform; t != null && t != common; t = t.parent)
                {
                    Execute<IPointerExitHandler>(t.gameObject, h => h.OnPointerExit(eventData));
                }
            }
            m_Hovered = target;
            if (target != null)
            {
                for (Transform t = target.transform; t != null && t != common; t = t.parent)
                {
                    Execute<IPointerEnterHandler>(t.gameObject, h => h.OnPointerEnter(eventData));
                }
            }
        }

        private static Transform CommonRoot(GameObject a, GameObject b)
        {
            if (a == null || b == null)
            {
                return null;
            }
            for (Transform t = a.transform; t != null; t = t.parent)
            {
                for (Transform u = b.transform; u != null; u = u.parent)
                {
                    if (t == u)
                    {
                        return t;
                    }
                }
            }
            return null;
        }

        // The object, or its nearest parent, with an active handler of that kind.
        private static GameObject HandlerOf<T>(GameObject target) where T : class, IEventSystemHandler
        {
            for (Transform t = target != null ? target.transform : null; t != null; t = t.parent)
            {
                foreach (Component c in t.GetComponents<Component>())
                {
                    if (c is T && (!(c is Behaviour b) || b.isActiveAndEnabled))
                    {
                        return t.gameObject;
                    }
                }
            }
            return null;
        }

        private static void Execute<T>(GameObject target, Action<T> call) where T : class, IEventSystemHandler
        {
            foreach (Component c in target.GetComponents<Component>())
            {
                if (c is T handler && (!(c is Behaviour b) || b.isActiveAndEnabled))
                {
                    call(handler);
                }
            }
        }

        private static bool PointerPosition(int pointerId, out Vector2 position)
        {
            position = Input.mousePosition;
            if (pointerId < 0)
            {
                return true;
            }
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch touch = Input.GetTouch(i);
                if (touch.fingerId == pointerId)
                {
                    position = touch.position;
                    return true;
                }
            }
            return false;
        }
    }
}
