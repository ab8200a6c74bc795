/*
 * Turns gestures reported by a TouchInputController into game-level events. Awake subscribes the
 * handlers, Update advances the controller once per frame, and OnDestroy removes the handlers
 * again. Each tap fires three events: a UI action, a world action that is dropped when the tap is
 * over UI, and a dialogue skip. Two- and three-finger taps toggle menus, and drags become camera
 * rotation, which stays silent until Init has supplied a camera.
 */
using InputController.TouchInput;
using Brisatec.Inputs;
using UnityEngine;

namespace InputController.TouchInput
{
    public class TouchInputManager : MonoBehaviour
    {
        public event System.Action<Vector3> onUIAction;

        public event System.Action<Vector3> onWorldAction;

        public event System.Action onSkipDialogue;

        public event System.Action onInventoryMenuToggle;

        public event System.Action onDebugWindowToggle;

        public event System.Action<float, float> onCameraRotation;

        public event System.Action<float> onFastForward;

        private Camera m_TouchInputCameraReference;

        private readonly TouchInputController m_TouchInputController = new TouchInputController();

        /// <summary>
        /// Yields 1 when inverted look is on and -1 otherwise; both rotation axes are multiplied by
        /// it.
        /// </summary>
        private float cameraRotationInversion => Engine.GetInvertLookAxis() ? 1 : -1;

        public TouchInputManager Init(Camera touchInputCameraReference)
        {
            m_TouchInputCameraReference = touchInputCameraReference;
            // The two world points are computed before the move, so the camera is placed at the
            // offset from the viewport's bottom-left corner to its centre.
            m_TouchInputCameraReference.transform.position =
                m_TouchInputCameraReference.ViewportToWorldPoint(new Vector3(.5f, .5f, 0)) -
                m_TouchInputCameraReference.ViewportToWorldPoint(Vector3.zero);
            return this;
        }

        private void Awake()
        {
            SubscribeToTouchInputController();
        }

        private void SubscribeToTouchInputController()
        {
            // A tap invokes its handlers in subscription order: UIAction, then WorldAction, then
            // SkipDialogue.
            m_TouchInputController.onTapAction += UIAction;
            m_TouchInputController.onTapAction += WorldAction;
            m_TouchInputController.onTouch += FastForward;
            m_TouchInputController.onTapAction += SkipDialogue;
            m_TouchInputController.onTapWithTwoFingers += ToggleInventory;
            m_TouchInputController.onTapWithThreeFingers += ToggleDebugWindow;
            m_TouchInputController.onDragAction += CameraRotation;
        }

        private void OnDestroy()
        {
            UnsubscribeFromTouchInputController();
        }

        private void UnsubscribeFromTouchInputController()
        {
            m_TouchInputController.onTapAction -= UIAction;
            m_TouchInputController.onTapAction -= WorldAction;
            m_TouchInputController.onTouch -= FastForward;
            m_TouchInputController.onTapAction -= SkipDialogue;
            m_TouchInputController.onTapWithTwoFingers -= ToggleInventory;
            m_TouchInputController.onTapWithThreeFingers -= ToggleDebugWindow;
            m_TouchInputController.onDragAction -= CameraRotation;
        }

        private void Update()
        {
            m_TouchInputController.Update();
        }

        private void UIAction(Vector2 position, bool isOverUI)
        {
            onUIAction?.Invoke(position);
        }

        private void WorldAction(Vector2 position, bool isOverUI)
        {
            // Taps over UI still reach onUIAction and onSkipDialogue, but world listeners never
            // see them.
            if (isOverUI) return;
            onWorldAction?.Invoke(position);
        }

        private void FastForward(bool isEnabled)
        {
            // An enabled touch maps to 1 and a disabled one to 0.
            var fastForwardTimescale = isEnabled ? 1f : 0f;
            onFastForward?.Invoke(fastForwardTimescale);
        }

        private void SkipDialogue(Vector2 position, bool isOverUI)
        {
            onSkipDialogue?.Invoke();
        }

        private void ToggleInventory()
        {
            onInventoryMenuToggle?.Invoke();
        }

        private void ToggleDebugWindow()
        {
            onDebugWindowToggle?.Invoke();
        }

        private void CameraRotation(Vector2 deltaPosition)
        {
            // Drags arriving before Init or with no listener are ignored.
            if (onCameraRotation == null || m_TouchInputCameraReference == null)
                return;
            // The drag delta is converted as a screen point through the camera. For example, a
            // world x of 2 with sensitivity 3 and no inversion gives 2 * 3 * -1 = -6.
            var worldDelta = m_TouchInputCameraReference.ScreenToWorldPoint(deltaPosition);
            onCameraRotation(
                worldDelta.x * Engine.Settings.InputSettings.m_TouchRotationWorldSensitivity * cameraRotationInversion,
                worldDelta.y * Engine.Settings.InputSettings.m_TouchRotationWorldSensitivity * cameraRotationInversion);
        }
    }
}
