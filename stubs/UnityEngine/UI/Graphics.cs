// Stand-in for Unity's UI layout and graphics: UnityEngine.RectTransform, Canvas, CanvasGroup and UnityEngine.UI's
// Graphic, Image, Text and GraphicRaycaster. Nothing is drawn. Canvases are taken as screen-space overlays
// with the pivot of every rectangle at its centre: a RectTransform covers, in screen pixels, the rectangle centred on
// its world position (x, y) and sized sizeDelta times its scale (the product of the local scales up its parents).
// GraphicRaycaster.Raycast finds the active graphics that are raycast targets under a screen point, in its canvas's
// hierarchy, topmost first (the one drawn last: the later sibling, the deeper child).
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        // Taken from the parent's pivot (the anchors are not modelled): the local position's x and y.
        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        internal Rect ScreenRect()
        {
            Vector3 scale = Vector3.one;
            for (Transform t = this; t != null; t = t.parent)
            {
                scale = Vector3.Scale(scale, t.localScale);
            }
            Vector2 size = new Vector2(sizeDelta.x * Mathf.Abs(scale.x), sizeDelta.y * Mathf.Abs(scale.y));
            Vector3 centre = position;
            return new Rect(centre.x - size.x * 0.5f, centre.y - size.y * 0.5f, size.x, size.y);
        }
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;

        public bool interactable { get; set; } = true;

        public bool blocksRaycasts { get; set; } = true;
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;

        public bool raycastTarget { get; set; } = true;

        public RectTransform rectTransform => transform as RectTransform;

        internal bool Contains(Vector2 screenPoint)
        {
            RectTransform rt = rectTransform;
            return rt != null && rt.ScreenRect().Contains(screenPoint);
        }
    }

    public class Image : Graphic
    {
        private float m_FillAmount = 1f;

        public Sprite sprite { get; set; }

        public float fillAmount
        {
            get => m_FillAmount;
            set => m_FillAmount = Mathf.Clamp01(value);
        }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class GraphicRaycaster : UIBehaviour
    {
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            Canvas canvas = GetComponent<Canvas>();
            if (canvas != null && !canvas.enabled)
            {
                return;
            }
            List<Graphic> hits = new List<Graphic>();
            Collect(transform, eventData.position, hits);
            for (int i = hits.Count - 1; i >= 0; i--)
            {
                resultAppendList.Add(new RaycastResult { gameObject = hits[i].gameObject });
            }
        }

        internal int SortingOrder()
        {
            Canvas canvas = GetComponent<Canvas>();
            return canvas != null ? canvas.sortingOrder : 0;
        }

        // In drawing order. A nested canvas is left to its own raycaster; a canvas group that does not block
        // raycasts takes its whole branch out.
        private void Collect(Transform t, Vector2 point, List<Graphic> hits)
        {
            if (!t.gameObject.activeInHierarchy || (t != transform && t.GetComponent<Canvas>() != null))
            {
                return;
            }
            CanvasGroup group = t.GetComponent<CanvasGroup>();
            if (group != null && group.enabled && !group.blocksRaycasts)
            {
                return;
            }
            Graphic graphic = t.GetComponent<Graphic>();
            if (graphic != null && graphic.enabled && graphic.raycastTarget && graphic.Contains(point))
            {
                hits.Add(graphic);
            }
            for (int i = 0; i < t.childCount; i++)
            {
                Collect(t.GetChild(i), point, hits);
            }
        }
    }
}
