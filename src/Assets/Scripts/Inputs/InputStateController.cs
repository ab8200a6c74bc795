/*
 * Tracks which mouse button, if any, holds the input state, and only the first pressed button can
 * claim it. Update polls buttons 0 and 1. A press is ignored while another button holds the state,
 * and a release clears it only if it comes from the holding button. Each change to State first
 * copies the old value into PrevState, so callers can see the state before the latest change.
 */
using UnityEngine;

namespace Brisatec.Inputs
{
    public class InputStateController
    {
        public enum InputState
        {
            /// <summary>
            /// The held values equal the mouse button numbers 0 and 1, which lets a button index be
            /// cast straight to a state.
            /// </summary>
            None = -1,
            LeftMouseButtonHold,
            RightMouseButtonHold
        }

        private InputState m_state;

        public InputStateController()
        {
            PrevState = InputState.None;
            State = InputState.None;
        }

        public InputState State
        {
            get
            {
                return m_state;
            }

            private set
            {
                // The old value is saved before the new one is stored. That is the only place
                // PrevState changes after construction.
                PrevState = m_state;
                m_state = value;
            }
        }

        public InputState PrevState { get; private set; }

        public void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                getMouseButtonDown(0);
            }
            else if (Input.GetMouseButtonUp(0))
            {
                getMouseButtonUp(0);
            }

            if (Input.GetMouseButtonDown(1))
            {
                getMouseButtonDown(1);
            }
            else if (Input.GetMouseButtonUp(1))
            {
                getMouseButtonUp(1);
            }
        }

        private void getMouseButtonDown(int pointerId)
        {
            if (this.State != InputState.None)
            {
                return;
            }

            // Starting from None, pressing button 1 gives RightMouseButtonHold. A later press of
            // button 0 is then ignored until button 1 is released.
            this.State = (InputState)pointerId;
        }

        private void getMouseButtonUp(int pointerId)
        {
            if (this.State != (InputState)pointerId)
            {
                return;
            }

            this.State = InputState.None;
        }
    }
}
