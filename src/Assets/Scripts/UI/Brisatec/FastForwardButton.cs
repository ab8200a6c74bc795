/*
 * Each frame, keeps fast-forward on while the mouse button or a single touch is held in the
 * top-right corner of the screen, and sends 0 otherwise.
 */
using UnityEngine;

namespace Brisatec.UI
{
    public class FastForwardButton : MonoBehaviour
    {
        //-------------------------------------------------------------------
        [SerializeField]
        private float widthPercent = 0.8f;
        [SerializeField]
        private float heightPercent = 0.77f;
        //-------------------------------------------------------------------
        void Update()
        {
            if (Input.GetMouseButton(0))
            {
                // Input coordinates start at the bottom-left, so on a 1920x1080 screen the region
                // is x above 1536 and y above 831.6.
                if (Input.mousePosition.x > Screen.width * widthPercent)
                {
                    if (Input.mousePosition.y > Screen.height * heightPercent)
                    {
                        FastForwardManager.FastForward(1.0f);
                        return;
                    }
                }
            }
            // Exactly one touch is required; two or more fingers never trigger fast-forward.
            if (Input.touchCount == 1)
            {
                Touch touch = Input.touches[0];
                if (touch.position.x > Screen.width * widthPercent)
                {
                    if (touch.position.y > Screen.height * heightPercent)
                    {
                        FastForwardManager.FastForward(1.0f);
                        return;
                    }
                }
            }
            // Reached on every frame without a hit, so releasing turns fast-forward off on the
            // next frame.
            FastForwardManager.FastForward(0f);
        }
        //-------------------------------------------------------------------
    }
}
