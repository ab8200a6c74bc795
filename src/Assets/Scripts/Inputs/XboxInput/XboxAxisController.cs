/*
 * Reads one named Unity input axis each frame and exposes it both as a raw value and as two
 * virtual buttons, each driven by its own ButtonController: the positive direction, and the
 * negative direction found by negating the value. Callers subscribe to the public Action fields
 * and call Update once per frame. Axis returns the value cached by the last Update with a dead
 * zone applied.
 */
using System;
using UnityEngine;

namespace InputController.XboxOne
{
    public class XboxAxisController
    {
        public Action OnPositiveButton;
        public Action OnPositiveButtonUp;
        public Action OnPositiveButtonDown;
        public Action OnPositiveButtonRepeat;

        public Action OnNegativeButton;
        public Action OnNegativeButtonUp;
        public Action OnNegativeButtonDown;
        public Action OnNegativeButtonRepeat;

        public Action<float> OnAxis;

        private ButtonController m_positiveButtonController;
        private ButtonController m_negativeButtonController;

        private string m_axis;
        private float m_buttonThreshold;

        private float m_axisValue;

        //Repeat Button
        private float m_repeatTimeThreshold;
        private float m_stopRepeatOffset;
        private float m_repeatRate;

        /// <summary>
        /// Without repeat arguments the repeat settings stay zero, and the null repeat callbacks
        /// disable repeating in both directions.
        /// </summary>
        public XboxAxisController(string axis, float buttonThreshold)
        {
            init(axis, buttonThreshold);

            // The private forwarders are passed instead of the public fields so that handlers
            // added after construction are still reached; passing a field would capture its
            // current value, which is null here.
            m_positiveButtonController = new ButtonController(
                onPositiveButton,
                onPositiveButtonUp,
                onPositiveButtonDown,
                null);

            m_negativeButtonController = new ButtonController(
                onNegativeButton,
                onNegativeButtonUp,
                onNegativeButtonDown,
                null);
        }

        public XboxAxisController(string axis, float buttonThreshold, float repeatTimeThreshold, float stopRepeatOffset,
            float repeatRate)
        {
            init(axis, buttonThreshold);

            m_positiveButtonController = new ButtonController(
                onPositiveButton,
                onPositiveButtonUp,
                onPositiveButtonDown,
                onPositiveButtonRepeat);

            m_negativeButtonController = new ButtonController(
                onNegativeButton,
                onNegativeButtonUp,
                onNegativeButtonDown,
                onNegativeButtonRepeat);

            this.m_repeatTimeThreshold = repeatTimeThreshold;
            this.m_stopRepeatOffset = stopRepeatOffset;
            this.m_repeatRate = repeatRate;
        }

        public float Axis(float axisThreshold)
        {
            // A value whose magnitude is under the threshold reads as zero; with a threshold of
            // 0.1, -0.05 returns 0 and -0.3 returns -0.3.
            if (Math.Abs(m_axisValue) < axisThreshold) return 0;
            return m_axisValue;
        }

        private void init(string axis, float buttonThreshold)
        {
            this.m_axis = axis;
            // The threshold is stored as a magnitude because both directions are compared against
            // it as positive values, the negative one after negation.
            this.m_buttonThreshold = Math.Abs(buttonThreshold);
        }

        public void Update()
        {
            // The raw value goes to OnAxis before either button is updated, so axis listeners run
            // before that frame's button events.
            m_axisValue = Input.GetAxis(m_axis);

            handleInputAsAxis();
            handleInputAsButton();
        }

        private void handleInputAsAxis()
        {
            OnAxis?.Invoke(m_axisValue);
        }

        private void handleInputAsButton()
        {
            m_positiveButtonController.Update(m_axisValue, m_buttonThreshold, m_repeatTimeThreshold, m_stopRepeatOffset,
                m_repeatRate);

            // Negating the value lets the same over-threshold test detect the negative direction:
            // -0.7 becomes 0.7, which passes a 0.5 threshold.
            m_negativeButtonController.Update(m_axisValue * -1, m_buttonThreshold, m_repeatTimeThreshold,
                m_stopRepeatOffset, m_repeatRate);
        }

        #region Positive

        private void onPositiveButton()
        {
            OnPositiveButton?.Invoke();
        }

        private void onPositiveButtonUp()
        {
            OnPositiveButtonUp?.Invoke();
        }

        private void onPositiveButtonDown()
        {
            OnPositiveButtonDown?.Invoke();
        }

        private void onPositiveButtonRepeat()
        {
            OnPositiveButtonRepeat?.Invoke();
        }

        #endregion

        #region Negative

        private void onNegativeButton()
        {
            OnNegativeButton?.Invoke();
        }

        private void onNegativeButtonUp()
        {
            OnNegativeButtonUp?.Invoke();
        }

        private void onNegativeButtonDown()
        {
            OnNegativeButtonDown?.Invoke();
        }

        private void onNegativeButtonRepeat()
        {
            OnNegativeButtonRepeat?.Invoke();
        }

        #endregion
    }
}
