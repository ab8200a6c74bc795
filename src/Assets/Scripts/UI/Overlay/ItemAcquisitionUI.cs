/*
 * Shows the sprite of each item that the inventory adds with animation, and fires the animator's
 * ShowTrigger to play the pickup effect. It subscribes to the inventory event in Awake and
 * unsubscribes in OnDestroy.
 */
using Brisatec.Actions;
using UnityEngine;
using UnityEngine.UI;

namespace Brisatec.UI
{
    public class ItemAcquisitionUI : MonoBehaviour
    {
        [SerializeField]
        private Animator m_Animator;
        [SerializeField]
        private Image m_AcquiredItemImage;

        private readonly int SHOW_TRIGGER_ID = Animator.StringToHash("ShowTrigger");

        private void Awake()
        {
            Engine.GetInventory().onAddAndAnimateItem += ShowAcquiredItem;
        }

        private void OnDestroy()
        {
            Engine.GetInventory().onAddAndAnimateItem -= ShowAcquiredItem;
        }

        private void ShowAcquiredItem(INVENTORY_ITEM item)
        {
            m_AcquiredItemImage.sprite = item.GetSprite();
            m_Animator.SetTrigger(SHOW_TRIGGER_ID);
        }
    }
}
