// Stand-in for Unity's Post-processing Stack v1 (namespace UnityEngine.PostProcessing): the camera behaviour, its
// profile and the chromatic aberration and vignette models with their settings. Values are kept; nothing is drawn.
using System;

namespace UnityEngine.PostProcessing
{
    public class PostProcessingBehaviour : MonoBehaviour
    {
        public PostProcessingProfile profile;
    }

    public class PostProcessingProfile : ScriptableObject
    {
        public ChromaticAberrationModel chromaticAberration = new ChromaticAberrationModel();
        public VignetteModel vignette = new VignetteModel();
    }

    [Serializable]
    public class ChromaticAberrationModel
    {
        [Serializable]
        public struct Settings
        {
            public float intensity;

            public static Settings defaultSettings
            {
                get
                {
                    return new Settings { intensity = 0.1f };
                }
            }
        }

        [SerializeField]
        private Settings m_Settings = Settings.defaultSettings;

        public Settings settings
        {
            get
            {
                return m_Settings;
            }

            set
            {
                m_Settings = value;
            }
        }
    }

    [Serializable]
    public class VignetteModel
    {
        [Serializable]
        public struct Settings
        {
            public float intensity;
            public float smoothness;

            public static Settings defaultSettings
            {
                get
                {
                    return new Settings { intensity = 0.45f, smoothness = 0.2f };
                }
            }
        }

        [SerializeField]
        private Settings m_Settings = Settings.defaultSettings;

        public Settings settings
        {
            get
            {
                return m_Settings;
            }

            set
            {
                m_Settings = value;
            }
        }
    }
}
