/*
 * Runs a hold-to-confirm game reset. While the panel is open and interactive, Update reads mouse
 * or first-touch input, fills a disc as the hold grows, and resets the game once the hold passes
 * three seconds. Both a reset and a cancel go through ShowResult, which locks input, shows a
 * message, waits, then switches back to the settings panel.
 */
using Brisatec;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Brisatec.UI
{
    public class ResetPanel : OverlayMenu
    {
        // ------------ F I E D S---------
        const float MIN_HOLD_DURATION = 0.1f;
        const float HOLD_RESET_DURATION = 3.0f;
        const float DELAY_TO_CLOSE_AFTER_RESET = 2.0f;
        const float DEALY_TO_CLOSE_AFTER_CANCEL = 0.5f;

        [SerializeField]
        Text m_WarningText;
        [SerializeField]
        Text m_MessageText;
        [SerializeField]
        Image m_DiscFillImage;
        [SerializeField]
        Button m_CloseButton;

        [SerializeField]
        OverlayMenu m_SettingsPanel;

        private float m_Timer;
        private bool m_IsTouching;
        private bool m_CanInteract;

        // ---------------------------------------------------
        private void Awake()
        {
            // Passed as the open callback, this restores the texts, empties the disc and turns
            // input back on after ShowResult turned it off.
            this.Init(null, () =>
            {
                m_WarningText.text = Language.T("M01_RESET_GAME_WARNING");
                m_MessageText.text = Language.T("M01_RESET_GAME_MESSAGE");
                m_DiscFillImage.fillAmount = 0;
                m_CanInteract = true;
            });
            m_CloseButton.onClick.AddListener(()=>
            {
                if(m_CanInteract)
                {
                    CloseResetPanel();
                }
            });
        }

        private void Update()
        {
            if(!m_CanInteract)
            {
                return;
            }

            if (IsOpen)
            {
                // The console case reads no input, so no hold can start there.
                switch(Inputs.InputManager.inputControllerType)
                {
                    case Inputs.InputControllerType.Desktop:
                    HandleResetTimerDesktop();
                    break;

                    case Inputs.InputControllerType.Touch:
                    HandleResetTimerMobile();
                    break;

                    case Inputs.InputControllerType.XboxOne:
                    break;
                }
                
                if (m_IsTouching)
                {
                    // Unscaled time keeps the hold counting even when the time scale is zero.
                    // Below 0.1 s the disc is left alone, so a quick tap shows nothing. At 1.5 s
                    // the disc is half full (1.5 / 3).
                    m_Timer += Time.unscaledDeltaTime;
                    if (m_Timer < MIN_HOLD_DURATION)
                    {
                        return;
                    }
                    m_DiscFillImage.fillAmount = m_Timer / HOLD_RESET_DURATION;

                    // Once the timer passes 3 the ratio would exceed 1, so the fill is pinned at
                    // 1. ResetGame runs only once, because ShowResult clears m_CanInteract and
                    // Update then returns early.
                    if (m_Timer > HOLD_RESET_DURATION)
                    {
                        m_DiscFillImage.fillAmount = 1.0f;
                        ResetGame();
                    }
                }
            }
        }

        // ---------------------------
        private void CloseResetPanel()
        {
            if (IsOpen && m_CanInteract)
            {
                this.StartCoroutine(ShowResult("M01_RESET_GAME_CANCELLED", DEALY_TO_CLOSE_AFTER_CANCEL));
            }
        }

        private void HandleResetTimerMobile()
        {
            if (Input.touchCount > 0)
            {
                // Only the first touch is read. A new touch restarts the timer, and an ended or
                // cancelled touch clears the hold.
                Touch touch = Input.GetTouch(0);
                if (touch.phase == UnityEngine.TouchPhase.Began)
                {
                    m_Timer = 0;
                    m_IsTouching = true;
                }
                else if (touch.phase == UnityEngine.TouchPhase.Ended || touch.phase == UnityEngine.TouchPhase.Canceled)
                {
                    ResetTimer();
                }
            }
        }

        private void HandleResetTimerDesktop()
        {
            // A press zeros the timer. Because of the else-if, the hold flag is set from the next
            // frame on while the button stays down. Release clears the hold, timer and disc.
            if (Input.GetMouseButtonDown(0))
            {
                m_Timer = 0;
            }
            else if (Input.GetMouseButton(0))
            {
                m_IsTouching = true;
            }
            else if (Input.GetMouseButtonUp(0))
            {
                ResetTimer();
            }
        }

        private void ResetGame()
        {
            m_IsTouching = false;
            Engine.ResetGame(false);
            
            this.StartCoroutine(ShowResult("M01_RESET_GAME_COMPLETED", DELAY_TO_CLOSE_AFTER_RESET));
        }

        private void ResetTimer()
        {
            m_IsTouching = false;
            m_DiscFillImage.fillAmount = 0;
            m_Timer = 0;
        }

        /// <summary>
        /// Clearing m_CanInteract blocks both Update and the close button until the panel is opened
        /// again.
        /// </summary>
        IEnumerator ShowResult(string messageId, float delay)
        {
            m_IsTouching = false;
            m_CanInteract = false;
            m_MessageText.text = Language.T(messageId);
            // WaitForSeconds uses scaled time, unlike the hold timer.
            yield return new WaitForSeconds(delay);
            Close();
            m_SettingsPanel.Open();
        }
    }
}
