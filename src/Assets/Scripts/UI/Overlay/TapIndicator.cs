/*
 * Listens for MessageKit Vector3 messages with id 11. When Engine reports the tap indicator
 * enabled, it moves an animation object to the received position and fires the TapTrigger animator
 * trigger.
 */
using BTHOR;
using Prime31.MessageKit;
using UnityEngine;
using UnityEngine.UI;

namespace Brisatec.UI
{
    public class TapIndicator : MonoBehaviour
    {
        [SerializeField]
        private Transform m_TapIndicatorAnimationObject;
        [SerializeField]
        private Animator m_Animator;

        private readonly int SHOW_TAP_INDICATOR_ANIM_PARAM_ID = Animator.StringToHash("TapTrigger");

        private void Awake()
        {
            MessageKit<Vector3>.addObserver(11, ShowTapIndicator);
        }

        private void OnDestroy()
        {
            // Removing the observer on destroy stops messages from reaching a destroyed component.
            MessageKit<Vector3>.removeObserver(11, ShowTapIndicator);
        }

        private void ShowTapIndicator(Vector3 touchPosition)
        {
            if (!Engine.IsTapIndicatorEnabled())
            {
                return;
            }
            m_TapIndicatorAnimationObject.position = touchPosition;
            m_Animator.SetTrigger(SHOW_TAP_INDICATOR_ANIM_PARAM_ID);
        }
    }
}
