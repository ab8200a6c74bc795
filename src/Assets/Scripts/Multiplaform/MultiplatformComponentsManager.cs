/*
 * Holds inspector-assigned lists of behaviours to switch on or off per platform. On Awake, it
 * enables each behaviour in the Android enable list and then disables each one in the Android
 * disable list. An unassigned (null) list is skipped.
 */
using UnityEngine;

namespace Brisatec.Multiplatform
{
    public class MultiplatformComponentsManager : MonoBehaviour
    {
        [SerializeField]
        private MonoBehaviour[] m_OnDesktopDisable;
        [SerializeField]
        private MonoBehaviour[] m_OnDesktopEnable;
        [SerializeField]
        private MonoBehaviour[] m_OnIOSDisable;
        [SerializeField]
        private MonoBehaviour[] m_OnIOSEnable;
        [SerializeField]
        private MonoBehaviour[] m_OnAndroidDisable;
        [SerializeField]
        private MonoBehaviour[] m_OnAndroidEnable;

        void Awake()
        {
			if (m_OnAndroidEnable != null)
			{
				for (var i = 0; i < m_OnAndroidEnable.Length; i++)
				{
					m_OnAndroidEnable[i].enabled = true;
				}
			}

			// This runs after the enable pass, so a behaviour placed in both Android lists ends up
			// disabled.
			if (m_OnAndroidDisable != null)
			{
				for (var i = 0; i < m_OnAndroidDisable.Length; i++)
				{
					m_OnAndroidDisable[i].enabled = false;
				}
			}
        }



    }
}
