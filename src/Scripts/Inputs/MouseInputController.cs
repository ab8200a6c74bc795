/*
 * Turns one mouse button's state into click, drag, hold and release callbacks, with the owner
 * calling Update once per frame. Hold and release fire first from raw button state. Then a small
 * state machine makes a press a Click and turns it into a Drag once it is held past
 * TimeDeltaThreshold seconds or moves beyond DistanceThreshold pixels. On release, a Click raises
 * OnClick and a Drag raises OnEndDrag, both with the release position.
 */
namespace Brisatec.Inputs {
    using System;
    using UnityEngine;
    
    public class MouseInputController {
        
        private int pointerId;
        
        private Vector3 startPosition;
        
        private Vector3 endPosition;
        
        private float distanceSquared;
        
        private Vector3 positionDelta;
        
        /// <summary>
        /// Seconds since the press in unscaled time, so a zero time scale does not stop a hold from
        /// becoming a drag.
        /// </summary>
        private float timeCounter;
        
        private MouseInputController.Interaction interactionState;
        
        public MouseInputController(int pointerId) {
            this.pointerId = pointerId;
            this.interactionState = MouseInputController.Interaction.Null;
        }
        
        /// <summary>
        /// With both thresholds left at 0, a press still held one frame later already exceeds the
        /// time limit and becomes a drag; only a press released on the very next frame counts as a
        /// click.
        /// </summary>
        public float DistanceThreshold {
            get;
            set;
        }
        
        public float TimeDeltaThreshold {
            get;
            set;
        }
        
        public Action<UnityEngine.Vector3> OnClick;
        
        public Action<UnityEngine.Vector3, UnityEngine.Vector3> OnDrag;
        
        public Action<UnityEngine.Vector3> OnBeginDrag;
        
        public Action<UnityEngine.Vector3> OnEndDrag;
        
        public Action<UnityEngine.Vector3> OnHold;
        
        public Action<UnityEngine.Vector3> OnMouseButtonUp;
        
        public void Update() {
            this.HandleDefaultInput();
            this.HandleClickAndDrag();
        }

        private void HandleDefaultInput() {
            if (UnityEngine.Input.GetMouseButton(this.pointerId)) {
                if (this.OnHold != null) {
                    this.OnHold(UnityEngine.Input.mousePosition);
                }
            }

            if (UnityEngine.Input.GetMouseButtonUp(this.pointerId)) {
                if (this.OnMouseButtonUp != null) {
                    this.OnMouseButtonUp(UnityEngine.Input.mousePosition);
                }
            }
        }
        
        private void HandleClickAndDrag() {
            // The press frame only records the start; because of the else, the drag test begins on
            // the next frame.
            if (UnityEngine.Input.GetMouseButtonDown(this.pointerId)) {
                this.interactionState = MouseInputController.Interaction.Click;
                this.timeCounter = 0;
                this.startPosition = UnityEngine.Input.mousePosition;
            }
            else if (UnityEngine.Input.GetMouseButton(this.pointerId)) {
                this.timeCounter += UnityEngine.Time.unscaledDeltaTime;
                this.distanceSquared = UnityEngine.Vector3.SqrMagnitude((UnityEngine.Input.mousePosition - this.startPosition));
                // Compares squared lengths. With DistanceThreshold 10, a move of (6,8) gives 100,
                // not above 100, and stays a click, while (6,9) gives 117 and starts a drag.
                if (((this.interactionState == MouseInputController.Interaction.Drag) 
                            || (this.distanceSquared > (this.DistanceThreshold * this.DistanceThreshold))
                            || (this.timeCounter > this.TimeDeltaThreshold))) {
                    this.Drag();
                }
            }
            
            if (UnityEngine.Input.GetMouseButtonUp(this.pointerId)) {
                this.endPosition = UnityEngine.Input.mousePosition;
                // A press and release in one frame still ends as a click, since Down has just set
                // Click; a release while the state is Null fires nothing.
                switch (this.interactionState) {
                    case MouseInputController.Interaction.Click:
                        this.RegisterClick();
                        break;
                    case MouseInputController.Interaction.Drag:
                        this.RegisterDrag();
                        break;
                }
                this.interactionState = MouseInputController.Interaction.Null;
            }
        }
        
        private void Drag() {
            // The delta is cumulative from the press point, not from the previous frame.
            this.positionDelta = (UnityEngine.Input.mousePosition - this.startPosition);
            if ((this.interactionState == MouseInputController.Interaction.Drag)) {
                if (this.OnDrag != null) {
                    this.OnDrag(UnityEngine.Input.mousePosition, this.positionDelta);
                }
            }
            else {
                // The first drag frame raises OnBeginDrag and then OnDrag with the press position,
                // while later frames pass the current position; both use the same cumulative
                // delta.
                if ((this.OnBeginDrag != null)) {
                    this.OnBeginDrag(this.startPosition);
                }
                if ((this.OnDrag != null)) {
                    this.OnDrag(this.startPosition, this.positionDelta);
                }
                this.interactionState = MouseInputController.Interaction.Drag;
            }
        }
        
        private void RegisterClick() {
            if ((this.OnClick != null)) {
                this.OnClick(this.endPosition);
            }
        }
        
        private void RegisterDrag() {
            if ((this.OnEndDrag != null)) {
                this.OnEndDrag(this.endPosition);
            }
        }
        
        private enum Interaction {
            
            Null,
            
            Click,
            
            Drag,
        }
    }
}
