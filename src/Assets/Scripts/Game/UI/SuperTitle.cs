/*
 * A single on-screen headline driven through static calls. Show puts the localized text for a
 * message id into the label, colours it (white when no colour is given) and sets the animator's
 * open flag. Hide clears that flag. Both return the configured duration so callers can wait it
 * out.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Brisatec.UI
{
    public class SuperTitle : MonoBehaviour
    {
        [SerializeField] private Animator m_Animator;
        [SerializeField] private Text m_SuperTitleText;
        [SerializeField] private float m_SuperTitleDuration;

        private static readonly int OPEN_BOOL_ANIM_PARAM_ID = Animator.StringToHash("OpenMenuBool");

        private static SuperTitle m_Instance;

        private void Awake()
        {
            // The first instance becomes the one the static calls use. A later copy destroys its
            // own game object, but the Hide call below still acts on the kept instance.
            if (m_Instance == null)
            {
                m_Instance = this;
            }
            else
            {
                Destroy(this.gameObject);
            }

            Hide();
        }

        public static float Show(string messageId, Color? color = null)
        {
            m_Instance.m_SuperTitleText.text = Language.T(messageId);
            m_Instance.m_SuperTitleText.color = color.HasValue ? color.Value : Color.white;
            m_Instance.m_Animator.SetBool(OPEN_BOOL_ANIM_PARAM_ID, true);

            return m_Instance.m_SuperTitleDuration;
        }

        public static float Hide()
        {
            m_Instance.m_Animator.SetBool(OPEN_BOOL_ANIM_PARAM_ID, false);

            return m_Instance.m_SuperTitleDuration;
        }
    }
}
