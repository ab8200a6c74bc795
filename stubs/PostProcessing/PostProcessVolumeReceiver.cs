// Stand-in for the post-processing volume receiver used with Post-processing Stack v1: on its camera it replaces
// the PostProcessingBehaviour's profile by a copy (ProfileCopy), so that run-time changes leave the original profile
// alone; ResetValues puts the original profile's values back into the copy. Nothing is drawn.
namespace UnityEngine.PostProcessing
{
    public class PostProcessVolumeReceiver : MonoBehaviour
    {
        private PostProcessingProfile m_Original;
        private PostProcessingProfile m_ProfileCopy;

        public PostProcessingProfile ProfileCopy
        {
            get
            {
                return m_ProfileCopy;
            }
        }

        private void Awake()
        {
            PostProcessingBehaviour behaviour = GetComponent<PostProcessingBehaviour>();
            m_Original = (behaviour != null && behaviour.profile != null) ? behaviour.profile : new PostProcessingProfile();
            m_ProfileCopy = new PostProcessingProfile();
            m_ProfileCopy.name = m_Original.name;
            ResetValues();

            if (behaviour != null)
            {
                behaviour.profile = m_ProfileCopy;
            }
        }

        public void ResetValues()
        {
            m_ProfileCopy.chromaticAberration.settings = m_Original.chromaticAberration.settings;
            m_ProfileCopy.vignette.settings = m_Original.vignette.settings;
        }
    }
}
