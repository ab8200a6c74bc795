/*
 * Recognises one-finger taps and drags and two- and three-finger taps from Unity's touch list,
 * with the owner calling Update once per frame. A gesture begins on the first frame with any touch
 * and is classified only on the first frame with none. Meanwhile CheckNumberOfTouches settles the
 * finger count and an unscaled timer measures the gesture. InitRecognition then clears the state
 * for the next gesture.
 */
namespace InputController.TouchInput {
    using System;
    using UnityEngine;
    using UnityEngine.EventSystems;

    public class TouchInputController {
        
        private TouchInputController.TouchState m_TouchState;
        
        private float m_TouchTimer;
        
        private bool m_HasFirstTouch;
        
        private bool m_IsDragging;

        /// <summary>
        /// Position of touch zero on the gesture's first frame, used as the origin for the drag
        /// distance test.
        /// </summary>
        private Vector2 m_FirstTouchPosition;

        private Touch m_TouchZero;

        /// <summary>
        /// Start position of a single-finger gesture, set when that finger begins; the tap reports
        /// this point rather than where the finger lifted.
        /// </summary>
        private Vector3 m_TouchPosition;

        /// <summary>
        /// Refreshed only when an EventSystem exists at touch start; without one, the value from an
        /// earlier gesture is reported.
        /// </summary>
        private bool m_IsPointerOverUI_Touch0;

        public Action<bool> onTouch;

        public Action<Vector2, bool> onTapAction;

        public Action<Vector2, float> onPinchAction;

        public Action<Vector2> onDragAction;

        public Action onTapWithTwoFingers;

        public Action onTapWithThreeFingers;
        
        private void Tap(Vector2 tapPosition) {
            if (this.onTapAction != null) {
                this.onTapAction(tapPosition, this.m_IsPointerOverUI_Touch0);
            }
        }
        
        private void TapWithTwoFingers() {
            if (this.onTapWithTwoFingers != null) {
                this.onTapWithTwoFingers();
            }
        }
        
        private void TapWithThreeFingers() {
            if (this.onTapWithThreeFingers != null) {
                this.onTapWithThreeFingers();
            }
        }
        
        private void Touch(bool isTouching) {
            if (this.onTouch != null) {
                this.onTouch(isTouching);
            }
        }
        
        private void Drag(Vector2 deltaPosition) {
            if (this.onDragAction != null) {
                this.onDragAction(deltaPosition);
            }
        }

        public void Update() {
            this.Touch((UnityEngine.Input.touchCount > 0));
            if ((UnityEngine.Input.touchCount > 0)) {
                this.m_TouchZero = UnityEngine.Input.touches[0];
                if (!this.m_HasFirstTouch) {
                    this.m_HasFirstTouch = true;
                    this.m_TouchTimer = 0;
                    this.m_FirstTouchPosition = this.m_TouchZero.position;
                }
                this.CheckNumberOfTouches();
                // The timer advances after the finger count check, so that check sees the time
                // only up to the previous frame.
                this.m_TouchTimer += Time.unscaledDeltaTime;
                // Drag reports each frame's own deltaPosition, not a running total, and the frame
                // that sets m_IsDragging emits nothing.
                if (((this.m_TouchState == TouchInputController.TouchState.OneTouch) 
                            && (this.m_TouchZero.phase == TouchPhase.Moved))) {
                    if (this.m_IsDragging) {
                        this.Drag(this.m_TouchZero.deltaPosition);
                    }
                    else {
                        // The setting is already a squared length. With 400, a move of (12,16)
                        // gives exactly 400 and stays a tap, while (15,15) gives 450 and starts a
                        // drag.
                        if (((this.m_TouchZero.position - this.m_FirstTouchPosition).sqrMagnitude > Engine.Settings.InputSettings.TouchDragDistanceThresholdSqr)) {
                            this.m_IsDragging = true;
                        }
                        else if ((this.m_TouchTimer > Engine.Settings.InputSettings.MaxTapDuration)) {
                            this.m_IsDragging = true;
                        }
                    }
                }
            }
            else {
                // A one-finger gesture counts as a tap only if it stayed within MaxTapDuration and
                // never became a drag.
                if (((this.m_TouchState == TouchInputController.TouchState.OneTouch) 
                            && ((this.m_TouchTimer <= Engine.Settings.InputSettings.MaxTapDuration) 
                            && !this.m_IsDragging))) {
                    this.Tap(this.m_TouchPosition);
                }
                if (((this.m_TouchState == TouchInputController.TouchState.TwoTouches) 
                            && (this.m_TouchTimer <= Engine.Settings.InputSettings.TapWithTwoFingersMaxTimeThreshold))) {
                    this.TapWithTwoFingers();
                }
                // Three-finger taps have no time limit.
                if ((this.m_TouchState == TouchInputController.TouchState.ThreeTouches)) {
                    this.TapWithThreeFingers();
                }

                this.InitRecognition();
            }
        }

        private void CheckNumberOfTouches() {
            // OneTouch is set only when a lone finger begins; two fingers landing in the same
            // frame skip this and go straight to the two-finger check.
            if ((UnityEngine.Input.touchCount == 1)) {
                UnityEngine.Touch touchZero = UnityEngine.Input.touches[0];
                if ((touchZero.phase == TouchPhase.Began)) {
                    if ((EventSystem.current != null)) {
                        this.m_IsPointerOverUI_Touch0 = EventSystem.current.IsPointerOverGameObject(0);
                    }
                    this.m_TouchState = TouchInputController.TouchState.OneTouch;
                    this.m_TouchPosition = touchZero.position;
                }
            }
            if ((UnityEngine.Input.touchCount == 2)) {
                UnityEngine.Touch touchOne = UnityEngine.Input.touches[1];
                if ((touchOne.phase == TouchPhase.Began)) {
                    // A later finger counts only if it lands within WaitForOtherTouchesDuration of
                    // the gesture start; otherwise the state drops to None and lifting raises no
                    // gesture at all.
                    if ((this.m_TouchTimer <= Engine.Settings.InputSettings.WaitForOtherTouchesDuration)) {
                        this.m_TouchState = TouchState.TwoTouches;
                    }
                    else {
                        this.m_TouchState = TouchInputController.TouchState.None;
                    }
                }
            }
            if ((UnityEngine.Input.touchCount == 3)) {
                UnityEngine.Touch touchTwo = UnityEngine.Input.touches[2];
                if ((touchTwo.phase == TouchPhase.Began)) {
                    if ((this.m_TouchTimer <= Engine.Settings.InputSettings.WaitForOtherTouchesDuration)) {
                        this.m_TouchState = TouchInputController.TouchState.ThreeTouches;
                    }
                    else {
                        this.m_TouchState = TouchInputController.TouchState.None;
                    }
                }
            }
        }

        
        /// <summary>
        /// The timer and first-touch position are reset when the next gesture starts, not here.
        /// </summary>
        private void InitRecognition() {
            this.m_HasFirstTouch = false;
            this.m_TouchState = TouchInputController.TouchState.None;
            this.m_IsDragging = false;
        }

        private enum TouchState {
            
            None,
            
            OneTouch,
            
            TwoTouches,
            
            ThreeTouches,
        }
    }
}
