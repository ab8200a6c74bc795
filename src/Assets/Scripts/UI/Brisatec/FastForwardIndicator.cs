/*
 * Shows FastForwardManager's state through an Animator by subscribing to its static
 * onFastForwardChange event.
 */
using UnityEngine;

namespace Brisatec.UI
{
    public class FastForwardIndicator : MonoBehaviour
    {
        //-------------------------------------------------------------------
        [SerializeField]
        private Animator m_Animator;

        private readonly int ENABLED_BOOL_ANIM_ID = Animator.StringToHash("EnabledBool");
        private readonly int ACTIVATED_BOOL_ANIM_ID = Animator.StringToHash("ActivatedBool");
        //-------------------------------------------------------------------
        void Awake() {
            FastForwardManager.onFastForwardChange += UpdateUI;
        }
        //-------------------------------------------------------------------
        void OnDestroy() {
            // Unsubscribing matters because the event is static and would otherwise keep calling
            // this component after it is destroyed.
            FastForwardManager.onFastForwardChange -= UpdateUI;
        }
        //-------------------------------------------------------------------
        void UpdateUI(FastForwardManager.FastForwardState state) {
            // Each state sets only one of the two bools: Disabled and Enabled drive EnabledBool,
            // Activated and Deactivated drive ActivatedBool, so the other bool keeps its last
            // value.
            switch (state)
            {
                case FastForwardManager.FastForwardState.Disabled:
                    m_Animator.SetBool(ENABLED_BOOL_ANIM_ID, false);
                    break;
                case FastForwardManager.FastForwardState.Enabled:
                    m_Animator.SetBool(ENABLED_BOOL_ANIM_ID, true);
                    break;
                case FastForwardManager.FastForwardState.Activated:
                    m_Animator.SetBool(ACTIVATED_BOOL_ANIM_ID, true);
                    break;
                case FastForwardManager.FastForwardState.Deactivated:
                    m_Animator.SetBool(ACTIVATED_BOOL_ANIM_ID, false);
                    break;
            }
        }
        //-------------------------------------------------------------------
    }
}
