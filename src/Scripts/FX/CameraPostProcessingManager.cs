/*
 * Eases the camera's chromatic aberration and vignette toward one of two sets of target values,
 * chosen by fast-forward state. While the component is enabled, fast-forward changes only swap the
 * targets, and level changes tell the receiver to reset its values. Every frame, Update moves each
 * setting part of the way to its target on the profile copy held by the receiver. Unscaled time
 * keeps the easing at the same pace whatever the time scale.
 */
using UnityEngine;
using UnityEngine.PostProcessing;

namespace Brisatec.FX {
    [RequireComponent(typeof(PostProcessingBehaviour))]
    public class CameraPostProcessingManager : MonoBehaviour {

        [SerializeField]
        private PostProcessVolumeReceiver m_receiver;

        [SerializeField]
        private float m_smooth;

        /// <summary>
        /// Target values, starting at the normal set that the else branch in onFastForwardChange
        /// restores.
        /// </summary>
        private float m_chromaticAberrationIntensity = 0.118f;
        private float m_vingetteIntensity = 0.246f;
        private float m_vingetteSmoothness = 0.2f;

        private void resetValues()
        {
            m_receiver.ResetValues();
        }

        private void OnEnable()
        {
            FastForwardManager.onFastForwardChange += onFastForwardChange;
            
            // Both handlers are removed in OnDisable so that a disabled component is not called.
            Engine.GetSceneManager().OnLevelChange += resetValues;
        }

        private void OnDisable()
        {
            FastForwardManager.onFastForwardChange -= onFastForwardChange;

            Engine.GetSceneManager().OnLevelChange -= resetValues;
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
            ChromaticAberrationModel.Settings chromaticSetting = m_receiver.ProfileCopy.chromaticAberration.settings;
            VignetteModel.Settings vignetteSetting = m_receiver.ProfileCopy.vignette.settings;

            // Each frame closes unscaledDeltaTime*m_smooth of the remaining gap; with m_smooth 5
            // at 60 fps that is about 8%, so the change slows as it nears the target, and a
            // product of 1 or more jumps straight to the target.
            chromaticSetting.intensity = Mathf.Lerp(chromaticSetting.intensity, m_chromaticAberrationIntensity, Time.unscaledDeltaTime * m_smooth);
            vignetteSetting.intensity = Mathf.Lerp(vignetteSetting.intensity, m_vingetteIntensity, Time.unscaledDeltaTime * m_smooth);
            vignetteSetting.smoothness = Mathf.Lerp(vignetteSetting.smoothness, m_vingetteSmoothness, Time.unscaledDeltaTime * m_smooth);

            // The settings are struct copies, so they have to be assigned back before the profile
            // sees the changes.
            m_receiver.ProfileCopy.chromaticAberration.settings = chromaticSetting;
            m_receiver.ProfileCopy.vignette.settings = vignetteSetting;
        }
    }
}
