/*
 * Each frame casts a 2D ray from 10 units behind this object along the forward axis, limited to
 * 100 units and the configured layers. It shows the Examine text of the InventoryItem it hits in a
 * UI text.
 */
using Brisatec.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Brisatec.UI
{
    public class InventoryItemExaminationRay : MonoBehaviour
    {
        [SerializeField]
        private LayerMask m_Layermask;
        [SerializeField]
        private Text m_ExaminationText;

        private Ray m_Ray;
        private RaycastHit2D m_HitInfo;
        private Collider2D m_Collider;

        private InventoryItem m_InventoryItem;

        private void Awake()
        {
            // The text starts empty until something is hit.
            ResetExaminationText();
        }

        private void Update()
        {
            ExamineItem();
        }

        private void ExamineItem()
        {
            m_Ray = new Ray(transform.position - Vector3.forward * 10, Vector3.forward);
            m_HitInfo = Physics2D.Raycast(m_Ray.origin, m_Ray.direction, 100, m_Layermask);

            Debug.DrawRay(m_Ray.origin, m_Ray.direction * 100);

            // The text changes only when the hit collider changes. A hit without an InventoryItem
            // keeps the previous text, and no hit clears it.
            if (m_HitInfo.collider == m_Collider) return;

            m_Collider = m_HitInfo.collider;

            if (m_Collider != null)
            {
                m_InventoryItem = m_Collider.GetComponent<InventoryItem>();
                if (m_InventoryItem != null)
                {
                    m_ExaminationText.text = m_InventoryItem.Examine;
                }
            }
            else
            {
                ResetExaminationText();
            }
        }

        private void ResetExaminationText()
        {
            m_ExaminationText.text = string.Empty;
        }
    }
}
