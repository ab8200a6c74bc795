/*
 * Offers one static entry point, FadePanel.Fade, which drives a fade through an Animator. The
 * first FadePanel to wake becomes the instance, and any later one destroys its own GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Brisatec.UI
{
    public class FadePanel : MonoBehaviour
    {
        //-------------------------------------------------------------------
        [SerializeField]
        private Image m_Image;

        [SerializeField]
        private Animator m_Animator;
        private readonly int OPEN_BOOL_ANIM_PARAM_ID = Animator.StringToHash("OpenBool");
        //-------------------------------------------------------------------
        private static FadePanel m_Instance;
        //-------------------------------------------------------------------
        void Awake()
        {
            if (m_Instance == null)
                m_Instance = this;
            else
                Destroy(this.gameObject);
        }
        //-------------------------------------------------------------------
        public static float Fade(float endValue, float duration, Color color)
        {
            // Needs a FadePanel to have run Awake first; before that m_Instance is null.
            return m_Instance._Fade(endValue, duration, color);
        }
        //-------------------------------------------------------------------
        private float _Fade(float endValue, float duration, Color color)
        {
            // Only the RGB of the given color is used; alpha is always set to 1.
            m_Image.color = new Color(color.r, color.g, color.b, 1.0f);
            // Speed is 1/duration, so a 0.5 s fade plays at speed 2; a duration within
            // float.Epsilon of zero falls back to speed 1.
            m_Animator.speed = duration > -float.Epsilon && duration < float.Epsilon ? 1.0f : 1.0f / duration;
            // endValue is reduced to open or closed: any value above 0.5 sets OpenBool true.
            m_Animator.SetBool(OPEN_BOOL_ANIM_PARAM_ID, endValue > 0.5f);
            return duration;
        }
    }
}
