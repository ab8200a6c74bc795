/*
 * Turns desktop mouse and keyboard input into game-level events that other components subscribe
 * to. Each frame, Update advances the shared button-state tracker, then the left and right button
 * controllers, then reads hotkeys and the pointer position, and finally reports fast-forward as 1
 * or 0. Camera rotation can start from the rotation hotkey or a left-button drag.
 * m_rotationEnabler records which one began it, so only that source can feed or end it, and
 * m_isRotating keeps begin and end events paired. Most click and drag handlers return unless the
 * tracker's state is None.
 */
using System;

using UnityEngine;
using UnityEngine.EventSystems;

using Brisatec;
using Brisatec.Settings;
using Brisatec.Inputs;

namespace Brisatec.Inputs
{
    public class DesktopInputManager : MonoBehaviour
    {
        public Action<Vector3> OnUIAction;
        public Action<Vector3> OnWorldAction;
        public Action<float> OnFastForward;
        public Action OnInventoryMenuMouseToggle;
        public Action OnInventoryMenuHotkeyToggle;
        public Action OnEscapeMenuToggle;
        public Action OnTaskMenuToggle;
        public Action OnCameraRotationBegin;
        public Action<float, float> OnCameraRotation;
        public Action OnCameraRotationEnd;
        public Action OnSkipDialogue;
        public Action OnCloseMenu;
        public Action<Vector3, bool> OnMoveMouse;

        /// <summary>
        /// Fast-forward is on while either the right button is held or the hotkey is down. The two
        /// sources are tracked apart so releasing one does not cancel the other.
        /// </summary>
        private bool isFastForwardMouse;
        private bool isFastForwardKeyboard;

        /// <summary>
        /// Which input owns the current camera rotation. It is None when no rotation is running,
        /// and either source may then claim it.
        /// </summary>
        private RotationEnabler m_rotationEnabler;

        private bool m_isRotating;

        /// <summary>
        /// Updated before the button controllers in Update, so their callbacks read this frame's
        /// state.
        /// </summary>
        InputStateController inputStateController = new InputStateController();
        /// <summary>
        /// Controllers for button 0 (left) and button 1 (right). SetSettings gives both the same
        /// drag-distance and duration thresholds.
        /// </summary>
        MouseInputController leftMouseButtonInputController = new MouseInputController(0);
        MouseInputController rightMouseButtonInputController = new MouseInputController(1);

        void Start()
        {
            // The thresholds are copied once here, so later changes to the input settings do not
            // reach the controllers.
            SetSettings();

            leftMouseButtonInputController.OnClick += onLeftClick;
            leftMouseButtonInputController.OnDrag += onLeftDrag;
            leftMouseButtonInputController.OnBeginDrag += onLeftBeginDrag;
            leftMouseButtonInputController.OnEndDrag += onLeftEndDrag;

            rightMouseButtonInputController.OnClick += onRightClick;
            rightMouseButtonInputController.OnHold += onRightHold;
            rightMouseButtonInputController.OnMouseButtonUp += onRightMouseButtonUp;
        }

        void OnDestroy()
        {
            // Removes exactly the handlers Start added.
            leftMouseButtonInputController.OnClick -= onLeftClick;
            leftMouseButtonInputController.OnDrag -= onLeftDrag;
            leftMouseButtonInputController.OnBeginDrag -= onLeftBeginDrag;
            leftMouseButtonInputController.OnEndDrag -= onLeftEndDrag;
            
            rightMouseButtonInputController.OnClick -= onRightClick;
            rightMouseButtonInputController.OnHold -= onRightHold;
            rightMouseButtonInputController.OnMouseButtonUp -= onRightMouseButtonUp;
        }

        void SetSettings()
        {
            leftMouseButtonInputController.DistanceThreshold = Engine.Settings.InputSettings.MouseDragDistanceThreshold;
            rightMouseButtonInputController.DistanceThreshold = Engine.Settings.InputSettings.MouseDragDistanceThreshold;
            leftMouseButtonInputController.TimeDeltaThreshold = Engine.Settings.InputSettings.MouseButtonDurationThreshold;
            rightMouseButtonInputController.TimeDeltaThreshold = Engine.Settings.InputSettings.MouseButtonDurationThreshold;
        }

        void Update()
        {
            inputStateController.Update();
            leftMouseButtonInputController.Update();
            rightMouseButtonInputController.Update();

            keyboardUpdate();
            mouseMovementUpdate();

            if (OnFastForward != null)
            {
                // Sent every frame, zero included, so listeners get a steady value rather than
                // change events.
                OnFastForward(((isFastForwardMouse == true) || (isFastForwardKeyboard == true)) ? 1.0f : 0.0f);
            }
        }

        void keyboardUpdate()
        {
            if (Input.GetKey(BrisatecExtensions.GetKeyCode(HotkeyType.FastForward)))
            {
                isFastForwardKeyboard = true;
            }
            else
            {
                isFastForwardKeyboard = false;
            }

            if (Input.GetKeyUp(BrisatecExtensions.GetKeyCode(HotkeyType.InventoryMenu)))
            {
                if (OnInventoryMenuHotkeyToggle != null)
                {
                    OnInventoryMenuHotkeyToggle();
                }
            }

            if (Input.GetKeyUp(BrisatecExtensions.GetKeyCode(HotkeyType.SkipDialogue)))
            {
                if (OnSkipDialogue != null)
                {
                    OnSkipDialogue();
                }
            }

            if (Input.GetKeyDown(BrisatecExtensions.GetKeyCode(HotkeyType.CameraRotation)))
            {
                // The keyboard claims rotation only if nothing owns it. If a mouse drag already
                // rotates, pressing the key does nothing.
                if (m_rotationEnabler == RotationEnabler.None)
                {
                    m_rotationEnabler = RotationEnabler.Keyboard;

                    // m_isRotating blocks a second begin event while rotation is already marked as
                    // running.
                    if (OnCameraRotationBegin != null && !m_isRotating)
                    {
                        OnCameraRotationBegin();
                    }
                    m_isRotating = true;
                }
            }

            if (Input.GetKey(BrisatecExtensions.GetKeyCode(HotkeyType.CameraRotation)))
            {
                // While the key stays down, mouse movement drives the camera, but only when the
                // keyboard began this rotation.
                if (m_rotationEnabler == RotationEnabler.Keyboard)
                {
                    if (OnCameraRotation != null)
                    {
                        OnCameraRotation(Input.GetAxis("Mouse X") * cameraRotationInversion, Input.GetAxis("Mouse Y"));
                    }
                }
            }

            if (Input.GetKeyUp(BrisatecExtensions.GetKeyCode(HotkeyType.CameraRotation)))
            {
                // Releasing the key ends rotation only if the keyboard owns it. Ownership is then
                // freed for either source.
                if (m_rotationEnabler == RotationEnabler.Keyboard)
                {
                    if (OnCameraRotationEnd != null && m_isRotating)
                    {
                        OnCameraRotationEnd();
                    }
                    m_isRotating = false;

                    m_rotationEnabler = RotationEnabler.None;
                }
            }

            if (Input.GetKeyUp(BrisatecExtensions.GetKeyCode(HotkeyType.TaskMenu)))
            {
                if (OnTaskMenuToggle != null)
                {
                    OnTaskMenuToggle();
                }
            }

            // The escape key first toggles the escape menu and then asks any open menu to close.
            if (Input.GetKeyUp(BrisatecExtensions.GetKeyCode(HotkeyType.EscapeMenu)))
            {
                if (OnEscapeMenuToggle != null)
                {
                    OnEscapeMenuToggle();
                }

                if (OnCloseMenu != null)
                {
                    OnCloseMenu();
                }
            }
        }

        void mouseMovementUpdate()
        {
            if (OnMoveMouse != null)
            {
                // Reports the raw pointer position every frame; false is the only flag value this
                // class sends.
                OnMoveMouse(Input.mousePosition, false);
            }
        }

        void onLeftClick(Vector3 position)
        {
            if (inputStateController.State != InputStateController.InputState.None)
            {
                return;
            }

            // A click goes to UI listeners when the pointer is over a UI element and to world
            // listeners otherwise. Either way it then requests a dialogue skip.
            if (EventSystem.current.IsPointerOverGameObject() == false)
            {
                if (OnWorldAction != null)
                {
                    OnWorldAction(position);
                }
            }
            else
            {
                if (OnUIAction != null)
                {
                    OnUIAction(position);
                }
            }

            if (OnSkipDialogue != null)
            {
                OnSkipDialogue();
            }
        }

        /// <summary>
        /// -1 when the look axis is inverted and 1 otherwise. It is read from the engine on each
        /// use, so a settings change takes effect at once.
        /// </summary>
        float cameraRotationInversion
        {
            get
            {
                return Engine.GetInvertLookAxis() ? -1f : 1f;
            }
        }

        void onLeftBeginDrag(Vector3 position)
        {
            if (inputStateController.State != InputStateController.InputState.None)
            {
                return;
            }
            
            // A drag cannot take over a rotation the keyboard already owns.
            if (m_rotationEnabler != RotationEnabler.None)
            {
                return;
            }

            m_rotationEnabler = RotationEnabler.Mouse;

            if (OnCameraRotationBegin != null && !m_isRotating)
            {
                OnCameraRotationBegin();
            }
            m_isRotating = true;
        }

        void onLeftDrag(Vector3 position, Vector3 deltaPosition)
        {
            if (inputStateController.State != InputStateController.InputState.None)
            {
                return;
            }
            
            // Drag movement rotates the camera only when this drag began the rotation.
            if (m_rotationEnabler != RotationEnabler.Mouse)
            {
                return;
            }

            if (OnCameraRotation != null)
            {
                OnCameraRotation(Input.GetAxis("Mouse X") * cameraRotationInversion,
                                 Input.GetAxis("Mouse Y") * cameraRotationInversion);
            }
        }

        void onLeftEndDrag(Vector3 position)
        {
            // Gated on PrevState, the tracker's state before its latest change, rather than State.
            // The tracker is updated earlier in the same frame as the release.
            if (inputStateController.PrevState != InputStateController.InputState.None)
            {
                return;
            }
            
            if (m_rotationEnabler != RotationEnabler.Mouse)
            {
                return;
            }

            if (OnCameraRotationEnd != null && m_isRotating)
            {
                OnCameraRotationEnd();
            }
            m_isRotating = false;

            m_rotationEnabler = RotationEnabler.None;
        }

        void onRightClick(Vector3 position)
        {
            if (inputStateController.State != InputStateController.InputState.None)
            {
                return;
            }

            if (OnInventoryMenuMouseToggle != null)
            {
                OnInventoryMenuMouseToggle();
            }
        }

        void onRightHold(Vector3 position)
        {
            // Mouse fast-forward turns on only while the tracker marks the right button held.
            if (inputStateController.State != InputStateController.InputState.RightMouseButtonHold)
            {
                return;
            }

            isFastForwardMouse = true;
        }

        void onRightMouseButtonUp(Vector3 position)
        {
            // No state check here, so any right-button release the controller reports stops mouse
            // fast-forward.
            isFastForwardMouse = false;
        }
    }
}
