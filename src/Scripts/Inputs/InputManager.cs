/*
 * Picks one platform input source when the scene starts, adds it as a component on this
 * GameObject, and relays its events through static Actions that gameplay and UI code subscribe to,
 * so listeners never reference the platform source directly. Awake stores the instance that the
 * static inputControllerType reads, so nothing may query it before Awake runs. Start selects and
 * subscribes the source, and OnDestroy removes the same set of handlers, chosen by the same type.
 * A realtime coroutine keeps refreshing GamepadType, and the relays pass payloads on unchanged
 * except for the cursor substitution in UI and world actions.
 */
namespace Brisatec.Inputs {
    using System;
    using Brisatec.Conversation;
    using UnityEngine;
    using UnityEngine.SceneManagement;

    public class InputManager : MonoBehaviour {

        /// <summary>
        /// Fed through onUIAction by the Touch and Desktop sources; the Xbox source has no
        /// subscription that reaches it.
        /// </summary>
        public static Action<Vector3> OnMobileUIAction;
        /// <summary>
        /// Fed by all three sources through onWorldAction, which may replace the position and
        /// records it in lastOnWorldActionScreenPosition before raising.
        /// </summary>
        public static Action<Vector3> OnWorldAction;
        /// <summary>
        /// Carries the source's float through unchanged; nothing here clamps or scales it.
        /// </summary>
        public static Action<float> OnFastForward;

        /// <summary>
        /// Touch and the Desktop mouse toggle raise this one, while the Desktop hotkey and the Xbox
        /// inventory button both raise OnInventoryMenuHotkeyToggle, so listeners can tell the two
        /// kinds of toggle apart.
        /// </summary>
        public static Action OnInventoryMenuToggle;
        public static Action OnInventoryMenuHotkeyToggle;
        public static Action OnEscapeMenuToggle;

        public static Action OnTaskMenuToggle;
        
        public static Action<Vector3, Vector3> OnCameraRotationVector3;
        /// <summary>
        /// All three sources report rotation as two floats, but only Desktop and Xbox also raise
        /// the begin and end events, so with Touch, listeners get rotation without a surrounding
        /// begin and end.
        /// </summary>
        public static Action<float, float> OnCameraRotationFloat;
        public static Action OnCameraRotationBegin;
        public static Action OnCameraRotationEnd;

        public static Action OnSkipDialogue;
        /// <summary>
        /// Raised only from the Xbox source, with the box id passed on unchanged.
        /// </summary>
        public static Action<ConversationActionBox.ActionBoxId> OnDialogueOptionAct;

        /// <summary>
        /// Raised only from the Xbox source; the index is forwarded without any range check.
        /// </summary>
        public static Action<int> OnActionAct;

        public static Action OnCloseMenu;

        //xbox controller events
        public static Action<Vector3, bool> OnMoveCursor;
        /// <summary>
        /// These five navigation events are raised only from the Xbox source's arrow and submit
        /// events.
        /// </summary>
        public static Action OnUINavigationUp;
        public static Action OnUINavigationDown;
        public static Action OnUINavigationLeft;
        public static Action OnUINavigationRight;
        public static Action OnUINavigationSubmit;

        /// <summary>
        /// The panel toggle comes only from the Xbox source and the window toggle only from the
        /// Touch source.
        /// </summary>
        public static Action OnDebugPanelToggle;
        public static Action OnDebugWindowToggle;

        /// <summary>
        /// Only the field matching the type used in Start is assigned and the other two stay null,
        /// which is why subscribe and unsubscribe calls are chosen by the same switch.
        /// </summary>
        private DesktopInputManager m_DesktopInputManager;
        private InputController.TouchInput.TouchInputManager m_TouchInputManager;
        private InputController.XboxOne.XboxInputManager m_XboxInputManager;

        /// <summary>
        /// Created with the component and reused by every detection pass.
        /// </summary>
        private GamepadDetector gamepadDetector = new GamepadDetector();

        /// <summary>
        /// Keeps its default value until the first detection pass, one full wait interval after
        /// Start, and is overwritten on every pass after that.
        /// </summary>
        public static GamepadType GamepadType { get; private set; }
        /// <summary>
        /// Written only by onWorldAction, so it keeps its default until the first world action
        /// arrives.
        /// </summary>
        public static Vector3 lastOnWorldActionScreenPosition { get; private set; }

        /// <summary>
        /// Start assigns Touch to this field before its switch reads it, so the inspector value is
        /// replaced and the Touch branch is the one taken.
        /// </summary>
        [SerializeField] private InputControllerType m_InputControllerType;
        /// <summary>
        /// Reads through s_instance, so any call before an InputManager has run Awake dereferences
        /// null and throws.
        /// </summary>
        public static InputControllerType inputControllerType {
            get {
                return s_instance.m_InputControllerType;
            }
        } 

        /// <summary>
        /// Handed to the touch source's Init in Start; the Desktop and Xbox branches never read it.
        /// </summary>
        [SerializeField] private Camera m_TouchInputCameraReference;

        /// <summary>
        /// If several InputManager objects wake, the last Awake wins and the static getter reads
        /// that one.
        /// </summary>
        private static InputManager s_instance;

        private void Awake() {
            // Runs before this object's Start, which reads inputControllerType through this
            // reference.
            s_instance = this;
        }

        private void Start() {
            m_InputControllerType = InputControllerType.Touch;

            // AddComponent places the platform source on this same GameObject, and each subscribe
            // call follows creation because it attaches handlers to the new instance.
            switch (inputControllerType) {
                case InputControllerType.Desktop:
                    m_DesktopInputManager = gameObject.AddComponent<DesktopInputManager>();
                    subscribeToDesktopInputManager();
                    break;
                case InputControllerType.XboxOne:
                    m_XboxInputManager = gameObject.AddComponent<InputController.XboxOne.XboxInputManager>();
                    subscribeToXboxInputManager();
                    break;
                case InputControllerType.Touch:
                    // Stores Init's return value, so the camera is supplied before any touch
                    // events are subscribed.
                    m_TouchInputManager = gameObject.AddComponent<InputController.TouchInput.TouchInputManager>().Init(m_TouchInputCameraReference);
                    subscribeToTouchInputManager();
                    break;
            }

            // Started whatever the controller type, so GamepadType is refreshed even in Touch
            // mode.
            StartCoroutine(detectGamepad());
        }

        /// <summary>
        /// Touch supplies seven events; its rotation goes to the float relay and its inventory
        /// toggle to the non-hotkey relay.
        /// </summary>
        private void subscribeToTouchInputManager() {
            m_TouchInputManager.onUIAction += onUIAction;
            m_TouchInputManager.onWorldAction += onWorldAction;
            m_TouchInputManager.onSkipDialogue += onSkipDialogue;
            m_TouchInputManager.onInventoryMenuToggle += onInventoryMenuToggle;
            m_TouchInputManager.onCameraRotation += onCameraRotationFloat;
            m_TouchInputManager.onFastForward += onFastForward;
            m_TouchInputManager.onDebugWindowToggle += ToggleDebugWindow;
        }

        /// <summary>
        /// The arrow and submit events feed the UI navigation relays, and the inventory button goes
        /// to the hotkey relay rather than the mouse toggle.
        /// </summary>
        private void subscribeToXboxInputManager() {
            m_XboxInputManager.OnLeftArrow += onUINavigationLeft;
            m_XboxInputManager.OnRightArrow += onUINavigationRight;
            m_XboxInputManager.OnUpArrow += onUINavigationUp;
            m_XboxInputManager.OnDownArrow += onUINavigationDown;
            m_XboxInputManager.OnSubmit += onUINavigationSubmit;
            m_XboxInputManager.OnCameraRotation += onCameraRotationFloat;
            m_XboxInputManager.OnCameraRotationEnd += onCameraRotationEnd;
            m_XboxInputManager.OnCameraRotationBegin += onCameraRotationBegin;
            m_XboxInputManager.OnFastFoward += onFastForward;
            m_XboxInputManager.OnWorldAction += onWorldAction;
            m_XboxInputManager.OnSkipDialogue += onSkipDialogue;
            m_XboxInputManager.OnTaskMenuToggle += onTaskMenuToggle;
            m_XboxInputManager.OnEscapeMenuToggle += onEscapeMenuToggle;
            m_XboxInputManager.OnDialogueOptionAct += onDialogueOptionAct;
            m_XboxInputManager.OnInventoryMenuToggle += onInventoryMenuHotkeyToggle;
            m_XboxInputManager.OnActionAct += onActionAct;
            m_XboxInputManager.OnCloseMenu += onCloseMenu;
            m_XboxInputManager.OnMoveCursor += onMoveCursor;
            m_XboxInputManager.OnDebugPanelToggle += onDebugPanelToggle;
        }

        /// <summary>
        /// Mouse movement shares onMoveCursor with the Xbox cursor event, so OnMoveCursor listeners
        /// receive both through one Action.
        /// </summary>
        private void subscribeToDesktopInputManager() {
            m_DesktopInputManager.OnUIAction += onUIAction;
            m_DesktopInputManager.OnWorldAction += onWorldAction;
            m_DesktopInputManager.OnFastForward += onFastForward;
            m_DesktopInputManager.OnInventoryMenuMouseToggle += onInventoryMenuToggle;
            m_DesktopInputManager.OnInventoryMenuHotkeyToggle += onInventoryMenuHotkeyToggle;
            m_DesktopInputManager.OnEscapeMenuToggle += onEscapeMenuToggle;
            m_DesktopInputManager.OnTaskMenuToggle += onTaskMenuToggle;
            m_DesktopInputManager.OnCameraRotationBegin += onCameraRotationBegin;
            m_DesktopInputManager.OnCameraRotation += onCameraRotationFloat;
            m_DesktopInputManager.OnCameraRotationEnd += onCameraRotationEnd;
            m_DesktopInputManager.OnSkipDialogue += onSkipDialogue;
            m_DesktopInputManager.OnCloseMenu += onCloseMenu;
            m_DesktopInputManager.OnMoveMouse += onMoveCursor;
        }

        /// <summary>
        /// Chooses the unsubscribe set by the same type Start used, and expects Start to have run
        /// and created that source.
        /// </summary>
        private void OnDestroy() {
            switch (inputControllerType) {
                case InputControllerType.Desktop:
                    unsubscribeFromDesktopInputManager();
                    break;
                case InputControllerType.XboxOne:
                    unsubscribeFromXboxInputManager();
                    break;
                case InputControllerType.Touch:
                    UnsubscribeFromTouchInputManager();
                    break;
            }
        }

        /// <summary>
        /// Each line mirrors one in subscribeToTouchInputManager; all three unsubscribe methods
        /// must stay paired with their subscribe counterparts so every handler added in Start is
        /// removed here.
        /// </summary>
        private void UnsubscribeFromTouchInputManager() {
            m_TouchInputManager.onUIAction-= onUIAction;
            m_TouchInputManager.onWorldAction -= onWorldAction;
            m_TouchInputManager.onSkipDialogue -= onSkipDialogue;
            m_TouchInputManager.onInventoryMenuToggle -= onInventoryMenuToggle;
            m_TouchInputManager.onCameraRotation -= onCameraRotationFloat;
            m_TouchInputManager.onFastForward -= onFastForward;
            m_TouchInputManager.onDebugWindowToggle -= ToggleDebugWindow;
        }

        private void unsubscribeFromXboxInputManager() {
            m_XboxInputManager.OnLeftArrow -= onUINavigationLeft;
            m_XboxInputManager.OnRightArrow -= onUINavigationRight;
            m_XboxInputManager.OnUpArrow -= onUINavigationUp;
            m_XboxInputManager.OnDownArrow -= onUINavigationDown;
            m_XboxInputManager.OnSubmit -= onUINavigationSubmit;
            m_XboxInputManager.OnCameraRotation -= onCameraRotationFloat;
            m_XboxInputManager.OnCameraRotationEnd -= onCameraRotationEnd;
            m_XboxInputManager.OnCameraRotationBegin -= onCameraRotationBegin;
            m_XboxInputManager.OnFastFoward -= onFastForward;
            m_XboxInputManager.OnWorldAction -= onWorldAction;
            m_XboxInputManager.OnSkipDialogue -= onSkipDialogue;
            m_XboxInputManager.OnTaskMenuToggle -= onTaskMenuToggle;
            m_XboxInputManager.OnEscapeMenuToggle -= onEscapeMenuToggle;
            m_XboxInputManager.OnDialogueOptionAct -= onDialogueOptionAct;
            m_XboxInputManager.OnInventoryMenuToggle -= onInventoryMenuHotkeyToggle;
            m_XboxInputManager.OnActionAct -= onActionAct;
            m_XboxInputManager.OnCloseMenu -= onCloseMenu;
            m_XboxInputManager.OnMoveCursor -= onMoveCursor;
            m_XboxInputManager.OnDebugPanelToggle -= onDebugPanelToggle;
        }

        private void unsubscribeFromDesktopInputManager() {
            m_DesktopInputManager.OnUIAction -= onUIAction;
            m_DesktopInputManager.OnWorldAction -= onWorldAction;
            m_DesktopInputManager.OnFastForward -= onFastForward;
            m_DesktopInputManager.OnInventoryMenuMouseToggle -= onInventoryMenuToggle;
            m_DesktopInputManager.OnInventoryMenuHotkeyToggle -= onInventoryMenuHotkeyToggle;
            m_DesktopInputManager.OnEscapeMenuToggle -= onEscapeMenuToggle;
            m_DesktopInputManager.OnTaskMenuToggle -= onTaskMenuToggle;
            m_DesktopInputManager.OnCameraRotationBegin -= onCameraRotationBegin;
            m_DesktopInputManager.OnCameraRotation -= onCameraRotationFloat;
            m_DesktopInputManager.OnCameraRotationEnd -= onCameraRotationEnd;
            m_DesktopInputManager.OnSkipDialogue -= onSkipDialogue;
            m_DesktopInputManager.OnCloseMenu -= onCloseMenu;
            m_DesktopInputManager.OnMoveMouse -= onMoveCursor;
        }

        /// <summary>
        /// Loops forever and ends only when Unity stops the coroutine, as happens when this
        /// GameObject is deactivated or destroyed.
        /// </summary>
        private System.Collections.IEnumerator detectGamepad() {
            while (true) {
                // A realtime wait ignores Time.timeScale, so detection keeps running while the
                // game is paused with a zero time scale.
                yield return new WaitForSecondsRealtime(Engine.Settings.GamepadDetectionWaitTimeInSeconds);
                // Each pass overwrites the previous result, so a controller that disappears reads
                // as None from the next pass on.
                GamepadType = gamepadDetector.Detect();
            }
        }

        #region Events

        /// <summary>
        /// Every relay in this region checks for null first because a static Action with no
        /// subscribers is null, then invokes it synchronously within the same call.
        /// </summary>
        private void onCameraRotationFloat(float horizontal, float vertical) {
            if (OnCameraRotationFloat != null) {
                OnCameraRotationFloat(horizontal, vertical);
            }
        }

        private void onCameraRotationEnd() {
            if (OnCameraRotationEnd != null) {
                OnCameraRotationEnd();
            }
        }

        private void onCameraRotationBegin() {
            if (OnCameraRotationBegin != null) {
                OnCameraRotationBegin();
            }
        }

        private void onFastForward(float pressure) {
            if (OnFastForward != null) {
                OnFastForward(pressure);
            }
        }

        private void onSkipDialogue() {
            if (OnSkipDialogue != null) {
                OnSkipDialogue();
            }
        }

        private void onTaskMenuToggle() {
            if (OnTaskMenuToggle != null) {
                OnTaskMenuToggle();
            }
        }

        private void onEscapeMenuToggle() {
            if (OnEscapeMenuToggle != null) {
                OnEscapeMenuToggle();
            }
        }

        private void onDialogueOptionAct(ConversationActionBox.ActionBoxId boxID) {
            if (OnDialogueOptionAct != null) {
                OnDialogueOptionAct(boxID);
            }
        }

        private void onInventoryMenuHotkeyToggle() {
            if (OnInventoryMenuHotkeyToggle != null) {
                OnInventoryMenuHotkeyToggle();
            }
        }

        private void onDebugPanelToggle() {
            if (OnDebugPanelToggle != null) {
                OnDebugPanelToggle();
            }
        }
        
        private void onInventoryMenuToggle() {
            if (OnInventoryMenuToggle != null) {
                OnInventoryMenuToggle();
            }
        }

        #region World and Touch input

        private void onUIAction(Vector3 cursorPosition) {
            // Outside Touch mode, when CursorManager reports a cursor, the position the source
            // passed is dropped in favour of CursorManager.CursorPosition; with Touch the raw
            // position is kept.
            if (CursorManager.HasCursor && inputControllerType != InputControllerType.Touch)
                cursorPosition = CursorManager.CursorPosition;

            if (OnMobileUIAction != null) {
                OnMobileUIAction(cursorPosition);
            }
        }

        private void onWorldAction(Vector3 cursorPosition) {
            //NOTE: this check is necessary because this method is list to the OnWorldAction needed for Touch.
            //If we force the screen position when the InputController type is Touch,
            //it will die screen position is inside the UI, and as such, the raycast will hit the UI
            if (CursorManager.HasCursor && inputControllerType != InputControllerType.Touch)
                cursorPosition = CursorManager.CursorPosition;

            // Stores the position after any substitution, and does so even when nothing subscribes
            // to OnWorldAction.
            lastOnWorldActionScreenPosition = cursorPosition;

            if (OnWorldAction != null) {
                OnWorldAction(cursorPosition);
            }
        }
        #endregion

        #region Xbox one controller
        /// <summary>
        /// fires when the player moves its mouse or moves its thumbstick
        /// </summary>
        /// <param name="delta"></param>
        /// <param name="isDelta">
        /// true = when player moves its mouse, delta represents the actual delta in screen position
        /// false = when player moves its thumbstick, vector represents a direction for the pointer move
        /// </param>
        private void onMoveCursor(Vector3 delta, bool isDelta) {
            if (OnMoveCursor != null) {
                OnMoveCursor(delta, isDelta);
            }
        }

        private void onUINavigationLeft() {
            if (OnUINavigationLeft != null) {
                OnUINavigationLeft();
            }
        }

        private void onUINavigationRight() {
            if (OnUINavigationRight != null) {
                OnUINavigationRight();
            }
        }

        private void onUINavigationUp() {
            if (OnUINavigationUp != null) {
                OnUINavigationUp();
            }
        }

        private void onUINavigationDown() {
            if (OnUINavigationDown != null) {
                OnUINavigationDown();
            }
        }

        private void onUINavigationSubmit() {
            if (OnUINavigationSubmit != null) {
                OnUINavigationSubmit();
            }
        }

        private void onActionAct(int index) {
            if (OnActionAct != null) {
                OnActionAct(index);
            }
        }

        private void onCloseMenu() {
            if (OnCloseMenu != null) {
                OnCloseMenu();
            }
        }

        private void ToggleDebugWindow() {
            if (OnDebugWindowToggle != null)
                OnDebugWindowToggle();
        }
        #endregion
        #endregion

    }
}
