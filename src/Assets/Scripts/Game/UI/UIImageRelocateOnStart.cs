/*
 * Moves the RectTransform's anchored position to a serialized offset in Awake, before any Start
 * runs. With the default zero offset the element sits exactly on its anchors.
 */
using UnityEngine;

namespace Brisatec.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class UIImageRelocateOnStart : MonoBehaviour
    {
        [SerializeField] private Vector2 m_Offset = Vector2.zero;

        private void Awake()
        {
            GetComponent<RectTransform>().anchoredPosition = m_Offset;
        }
    }
}
