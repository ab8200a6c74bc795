/*
 * Turns one per-frame analogue value into button events. A held callback fires on every frame the
 * value is over the threshold, and a down callback fires on the first such frame. An up callback
 * fires on the first frame back at or below the threshold. When a repeat callback is given,
 * repeats follow a long hold. Update must be called once per frame, because both press time and
 * repeat spacing accumulate Time.unscaledDeltaTime.
 */
using System;
using UnityEngine;

namespace InputController.XboxOne
{
    internal class ButtonController
    {
        /// <summary>
        /// ToReset blocks repeating until the value drops to the threshold or below, because only
        /// the release branch returns the state to None.
        /// </summary>
        private enum RepeatState
        {
            None,
            Repeating,
            ToReset
        }

        private readonly Action m_onButton;
        private readonly Action m_onButtonUp;
        private readonly Action m_onButtonDown;
        private readonly Action m_onButtonRepeat;

        private bool m_buttonPressed;
        private readonly bool m_canRepeat;

        private float m_buttonPressDuration;
        private float m_buttonRepeatNextTime;
        private float m_axisMaximumValue;

        private RepeatState m_repeatState = RepeatState.None;

        public ButtonController(Action onButton, Action onButtonUp, Action onButtonDown, Action onButtonRepeat = null)
        {
            this.m_onButton = onButton;
            this.m_onButtonUp = onButtonUp;
            this.m_onButtonDown = onButtonDown;
            this.m_onButtonRepeat = onButtonRepeat;

            this.m_canRepeat = onButtonRepeat != null;
        }

        public void Update(float axisValue, float buttonTreshold, float repeatTimeThreshold, float stopRepeatOffset,
            float repeatRate)
        {
            updateSingleButton(axisValue, buttonTreshold, repeatTimeThreshold);

            if (!m_canRepeat) return;

            updateRepeatButton(axisValue, stopRepeatOffset, repeatRate);
        }

        private void updateSingleButton(float axisValue, float buttonTreshold, float repeatTimeThreshold)
        {
            if (axisValue > buttonTreshold)
            {
                m_buttonPressDuration += Time.unscaledDeltaTime;
                if (m_buttonPressDuration > repeatTimeThreshold && m_repeatState == RepeatState.None)
                {
                    m_repeatState = RepeatState.Repeating;
                }

                m_onButton?.Invoke();
                if (m_buttonPressed) return;

                m_onButtonDown?.Invoke();
                m_buttonPressed = true;
            }
            else
            {
                m_buttonPressDuration = 0;
                m_buttonRepeatNextTime = 0;
                m_axisMaximumValue = 0;
                m_repeatState = RepeatState.None;

                if (!m_buttonPressed) return;
                m_onButtonUp?.Invoke();
                m_buttonPressed = false;
            }
        }

        private void updateRepeatButton(float axisValue, float stopRepeatOffset, float repeatRate)
        {
            if (m_repeatState != RepeatState.Repeating) return;

            if (axisValue > m_axisMaximumValue)
            {
                m_axisMaximumValue = axisValue;
            }

            // Easing the input back from its peak by more than stopRepeatOffset ends repeating
            // while the button stays held; with a peak of 1.0 and an offset of 0.1, repeats stop
            // once the value falls under 0.9.
            if (axisValue < m_axisMaximumValue - stopRepeatOffset)
            {
                m_repeatState = RepeatState.ToReset;
                return;
            }

            // The timer is zeroed before this frame's delta is added, so the next repeat waits a
            // little more than repeatRate after the previous one.
            if (m_buttonRepeatNextTime > repeatRate)
            {
                m_onButtonRepeat?.Invoke();
                m_buttonRepeatNextTime = 0;
            }

            m_buttonRepeatNextTime += Time.unscaledDeltaTime;
        }
    }
}
