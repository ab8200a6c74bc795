/*
 * Eases chromatic aberration and vignette toward fast-forward or normal targets, writing straight
 * into the profile of the required PostProcessingBehaviour. Fast-forward events only swap the
 * target values. Update moves each setting part of the way to its target every frame, using
 * unscaled time so the easing is independent of the time scale. Nothing here resets the values
 * when the level changes.
 */
using UnityEngine;
using UnityEngine.PostProcessing;

namespace Brisatec.FX {
    [RequireComponent(typeof(PostProcessingBehaviour))]
    public class CameraPostProcessingMobileManager : MonoBehaviour {

        [SerializeField]
        private float m_smooth;

        private PostProcessingBehaviour m_PostProcessingBehaviour;

        private float m_chromaticAberrationIntensity = 0.118f;
        private float m_vingetteIntensity = 0.246f;
        private float m_vingetteSmoothness = 0.2f;

        private void Start()
        {
            // Update reads this reference, so it is fetched in Start before the first frame's
            // Update.
            m_PostProcessingBehaviour = this.GetComponent<PostProcessingBehaviour>();
        }

        private void OnEnable()
        {
            FastForwardManager.onFastForwardChange += onFastForwardChange;
        }

        private void OnDisable()
        {
            FastForwardManager.onFastForwardChange -= onFastForwardChange;
        }

        private void onFastForwardChange(FastForwardManager.FastForwardState state)
        {
            if(state == FastForwardManager.FastForwardState.Activated)
            {
                m_chromaticAberrationIntensity = 1f;
                m_vingetteIntensity = 0.3f;
                m_vingetteSmoothness = 1f;
            }
            else
            {
                m_chromaticAberrationIntensity = 0.118f;
                m_vingetteIntensity = 0.246f;
                m_vingetteSmoothness = 0.2f;
            }
        }

        private void Update()
        {
            // This edits the profile object the behaviour references, so any other camera that
            // shares that profile sees the same values.
            ChromaticAberrationModel.Settings chromaticSetting = m_PostProcessingBehaviour.profile.chromaticAberration.settings;
            VignetteModel.Settings vignetteSetting = m_PostProcessingBehaviour.profile.vignette.settings;

            // Each frame closes unscaledDeltaTime*m_smooth of the gap; at 60 fps with m_smooth 3,
            // intensity moving from 0.118 toward 1 rises by about 0.044 in the first frame.
            chromaticSetting.intensity = Mathf.Lerp(chromaticSetting.intensity, m_chromaticAberrationIntensity, Time.unscaledDeltaTime * m_smooth);
            vignetteSetting.intensity = Mathf.Lerp(vignetteSetting.intensity, m_vingetteIntensity, Time.unscaledDeltaTime * m_smooth);
            vignetteSetting.smoothness = Mathf.Lerp(vignetteSetting.smoothness, m_vingetteSmoothness, Time.unscaledDeltaTime * m_smooth);

            // The settings are struct copies and must be written back for the changes to take
            // effect.
            m_PostProcessingBehaviour.profile.chromaticAberration.settings = chromaticSetting;
            m_PostProcessingBehaviour.profile.vignette.settings = vignetteSetting;

        }

    }

}
