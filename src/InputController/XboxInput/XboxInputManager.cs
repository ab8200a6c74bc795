/*
 * Polls an Xbox controller once per frame and republishes its input as game-level actions through
 * public Action fields. The sticks and D-pad are wrapped in XboxAxisController objects. Awake maps
 * their button-down and repeat events to arrow actions, and OnDestroy removes them. Update then
 * derives camera rotation, fast-forward and cursor movement from dead-zoned axis values. It reads
 * face, menu and bumper buttons with Input.GetButtonDown, at most one per frame, and several of
 * these raise more than one action on the same frame.
 */
using System;
using Brisatec.Conversation;
using Brisatec.Inputs;
using UnityEngine;

namespace InputController.XboxOne
{
    public class XboxInputManager : MonoBehaviour
    {
        public Action OnLeftArrow;
        public Action OnRightArrow;
        public Action OnUpArrow;
        public Action OnDownArrow;

        public Action OnSubmit;

        public Action<float, float> OnCameraRotation;
        public Action OnCameraRotationBegin;
        public Action OnCameraRotationEnd;

        public Action<float> OnFastFoward;

        public Action<Vector3> OnWorldAction;

        public Action OnSkipDialogue;

        public Action OnTaskMenuToggle;
        public Action OnEscapeMenuToggle;

        public Action<ConversationActionBox.ActionBoxId> OnDialogueOptionAct;

        public Action OnInventoryMenuToggle;

        public Action<int> OnActionAct;

        public Action OnCloseMenu;

        /// <summary>
        /// Carries the left-stick movement scaled by the gamepad cursor sensitivity setting, with
        /// its vertical component negated, and true as the flag.
        /// </summary>
        public Action<Vector3, bool> OnMoveCursor;

        public Action OnDebugPanelToggle;

        /// <summary>
        /// Multiplier for horizontal camera rotation: -1 when the engine's invert-look setting is
        /// on, otherwise 1; it is evaluated on every use, so a settings change applies on the next
        /// frame.
        /// </summary>
        private float cameraRotationInversion => Engine.GetInvertLookAxis() ? -1 : 1;

        //Xbox Controller Axes Sensitivity
        private XboxAxisController m_rightStickHorizontal = new XboxAxisController(
            XboxInputName.RightStickHorizontal,
            0.5f, 0.6f, 0.1f, 0.1f);

        /// <summary>
        /// This and the other stick and D-pad controllers use a 0.5 button threshold and start
        /// repeating after being held past 0.6 seconds. They stop repeating when eased back 0.1
        /// from the peak, and otherwise repeat a little over every 0.1 seconds.
        /// </summary>
        private XboxAxisController m_rightStickVertical = new XboxAxisController(
            XboxInputName.RightStickVertical,
            0.5f, 0.6f, 0.1f, 0.1f);

        private XboxAxisController m_leftStickHorizontal = new XboxAxisController(
            XboxInputName.LeftStickHorizontal,
            0.5f, 0.6f, 0.1f, 0.1f);

        private XboxAxisController m_leftStickVertical = new XboxAxisController(
            XboxInputName.LeftStickVertical,
            0.5f, 0.6f, 0.1f, 0.1f);

        private XboxAxisController m_dpadHorizontal = new XboxAxisController(
            XboxInputName.DpadHorizontal,
            0.5f, 0.6f, 0.1f, 0.1f);

        private XboxAxisController m_dpadVertical = new XboxAxisController(
            XboxInputName.DpadVertical,
            0.5f, 0.6f, 0.1f, 0.1f);

        //repeat doesn't make sense for trigger value
        private XboxAxisController m_rightTrigger = new XboxAxisController(
            XboxInputName.RightTrigger,
            0.5f);

        //For Camera Rotation triggering
        private bool m_isRotating;

        /// <summary>
        /// Handlers are attached in Awake, before the first Update, so the first frame's axis
        /// events already reach the arrow actions.
        /// </summary>
        private void Awake()
        {
            SubscribeToRightStick();

            SubscribeToLeftStick();

            SubscribeToDpad();
        }

        private void SubscribeToRightStick()
        {
            // Button-down and repeat raise the same arrow action, so a held direction moves once,
            // then after the hold delay keeps moving at the repeat rate.
            m_rightStickHorizontal.OnNegativeButtonDown += onLeftArrow;
            m_rightStickHorizontal.OnPositiveButtonDown += onRightArrow;
            //Repeat
            m_rightStickHorizontal.OnNegativeButtonRepeat += onLeftArrow;
            m_rightStickHorizontal.OnPositiveButtonRepeat += onRightArrow;

            // On both sticks the negative vertical direction raises the up arrow and the positive
            // one the down arrow, the reverse of the D-pad mapping below.
            m_rightStickVertical.OnNegativeButtonDown += onUpArrow; //inverted
            m_rightStickVertical.OnPositiveButtonDown += onDownArrow; //inverted
            //Repeat
            m_rightStickVertical.OnNegativeButtonRepeat += onUpArrow; //inverted
            m_rightStickVertical.OnPositiveButtonRepeat += onDownArrow; //inverted
        }

        private void SubscribeToLeftStick()
        {
            m_leftStickHorizontal.OnNegativeButtonDown += onLeftArrow;
            m_leftStickHorizontal.OnPositiveButtonDown += onRightArrow;
            //Repeat
            m_leftStickHorizontal.OnNegativeButtonRepeat += onLeftArrow;
            m_leftStickHorizontal.OnPositiveButtonRepeat += onRightArrow;

            m_leftStickVertical.OnNegativeButtonDown += onUpArrow; //inverted
            m_leftStickVertical.OnPositiveButtonDown += onDownArrow; //inverted
            //Repeat
            m_leftStickVertical.OnNegativeButtonRepeat += onUpArrow; //inverted
            m_leftStickVertical.OnPositiveButtonRepeat += onDownArrow; //inverted
        }

        private void SubscribeToDpad()
        {
            m_dpadHorizontal.OnNegativeButtonDown += onLeftArrow;
            m_dpadHorizontal.OnPositiveButtonDown += onRightArrow;
            //Repeat
            m_dpadHorizontal.OnNegativeButtonRepeat += onLeftArrow;
            m_dpadHorizontal.OnPositiveButtonRepeat += onRightArrow;

            // The D-pad vertical axis maps positive to up, opposite to the sticks.
            m_dpadVertical.OnNegativeButtonDown += onDownArrow; //inverted
            m_dpadVertical.OnPositiveButtonDown += onUpArrow; //inverted
            //Repeat
            m_dpadVertical.OnNegativeButtonRepeat += onDownArrow; //inverted
            m_dpadVertical.OnPositiveButtonRepeat += onUpArrow; //inverted
        }

        /// <summary>
        /// Removes the handlers Awake added one for one, using the same method groups, so each
        /// removal matches its earlier addition.
        /// </summary>
        private void OnDestroy()
        {
            UnsubscribeFromRightStick();

            UnsubscribeFromLeftStick();

            UnsubcribeFromDpad();
        }

        private void UnsubscribeFromRightStick()
        {
            m_rightStickHorizontal.OnNegativeButtonDown -= onLeftArrow;
            m_rightStickHorizontal.OnPositiveButtonDown -= onRightArrow;
            //Repeat
            m_rightStickHorizontal.OnNegativeButtonRepeat -= onLeftArrow;
            m_rightStickHorizontal.OnPositiveButtonRepeat -= onRightArrow;

            m_rightStickVertical.OnNegativeButtonDown -= onUpArrow; //inverted
            m_rightStickVertical.OnPositiveButtonDown -= onDownArrow; //inverted
            //Repeat
            m_rightStickVertical.OnNegativeButtonRepeat -= onUpArrow; //inverted
            m_rightStickVertical.OnPositiveButtonRepeat -= onDownArrow; //inverted
        }

        private void UnsubscribeFromLeftStick()
        {
            m_leftStickHorizontal.OnNegativeButtonDown -= onLeftArrow;
            m_leftStickHorizontal.OnPositiveButtonDown -= onRightArrow;
            //Repeat
            m_leftStickHorizontal.OnNegativeButtonRepeat -= onLeftArrow;
            m_leftStickHorizontal.OnPositiveButtonRepeat -= onRightArrow;

            m_leftStickVertical.OnNegativeButtonDown -= onUpArrow; //inverted
            m_leftStickVertical.OnPositiveButtonDown -= onDownArrow; //inverted
            //Repeat
            m_leftStickVertical.OnNegativeButtonRepeat -= onUpArrow; //inverted
            m_leftStickVertical.OnPositiveButtonRepeat -= onDownArrow; //inverted
        }

        private void UnsubcribeFromDpad()
        {
            m_dpadHorizontal.OnNegativeButtonDown -= onLeftArrow;
            m_dpadHorizontal.OnPositiveButtonDown -= onRightArrow;
            //Repeat
            m_dpadHorizontal.OnNegativeButtonRepeat -= onLeftArrow;
            m_dpadHorizontal.OnPositiveButtonRepeat -= onRightArrow;

            m_dpadVertical.OnNegativeButtonDown -= onDownArrow; //inverted
            m_dpadVertical.OnPositiveButtonDown -= onUpArrow; //inverted
            //Repeat
            m_dpadVertical.OnNegativeButtonRepeat -= onDownArrow; //inverted
            m_dpadVertical.OnPositiveButtonRepeat -= onUpArrow; //inverted
        }

        private void Update()
        {
            // All axis controllers are updated first, so this frame's arrow events fire before the
            // camera, fast-forward, cursor and button actions below.
            m_rightStickHorizontal.Update();
            m_rightStickVertical.Update();
            m_leftStickHorizontal.Update();
            m_leftStickVertical.Update();
            m_dpadHorizontal.Update();
            m_dpadVertical.Update();

            //Trigger
            m_rightTrigger.Update();

            // Camera rotation uses a 0.1 dead zone; horizontal is multiplied by the inversion
            // factor and vertical is always negated, so a raw (0.5, 0.5) with inversion off is
            // sent as (0.5, -0.5).
            OnCameraRotation?.Invoke(m_rightStickHorizontal.Axis(0.1f) * cameraRotationInversion,
                m_rightStickVertical.Axis(0.1f) * -1);
            // The trigger's much smaller 0.01 dead zone passes nearly its whole range to
            // fast-forward.
            OnFastFoward?.Invoke(m_rightTrigger.Axis(0.01f));

            // Begin and end are edge events: begin fires only on the frame the sum of the
            // dead-zoned values stops being approximately zero, and end only on the frame it
            // returns. m_isRotating is updated even with no subscriber, so later subscribers still
            // see correct edges.
            if (Mathf.Approximately(m_rightStickHorizontal.Axis(0.1f) + m_rightStickVertical.Axis(0.1f), 0))
            {
                if (OnCameraRotationEnd != null && m_isRotating)
                {
                    OnCameraRotationEnd();
                }

                m_isRotating = false;
            }
            else
            {
                if (OnCameraRotationBegin != null && !m_isRotating)
                {
                    OnCameraRotationBegin();
                }

                m_isRotating = true;
            }

            //cursor moving for gamepad
            OnMoveCursor?.Invoke(new Vector3(m_leftStickHorizontal.Axis(0.1f), m_leftStickVertical.Axis(0.1f) * -1, 0) *
                                 Engine.Settings.GamepadCursorMovementSensitivity, true);

            // The else-if chain handles one button per frame in this order, so pressing A and B on
            // the same frame raises only A's actions.
            if (Input.GetButtonDown(XboxInputName.A))
            {
                // A raises submit, a world action and dialogue skip, in that order, on the same
                // frame.
                onSubmit();

                //dialog
                onWorldAction();

                onSkipDialogue();
            }
            else if (Input.GetButtonDown(XboxInputName.MenuLeft))
            {
                onEscapeMenuToggle();
            }
            else if (Input.GetButtonDown(XboxInputName.MenuRight))
            {
                onTaskMenuToggle();
            }
            else if (Input.GetButtonDown(XboxInputName.X))
            {
                // X, Y and B select dialogue option boxes 1 to 3 and action indices 0 to 2
                // respectively; Y also toggles the inventory and B also closes a menu.
                onDialogueOptionAct(ConversationActionBox.ActionBoxId.Box_1);

                onActionAct(0);
            }
            else if (Input.GetButtonDown(XboxInputName.Y))
            {
                onDialogueOptionAct(ConversationActionBox.ActionBoxId.Box_2);

                onInventoryMenuToggle();

                onActionAct(1);
            }
            else if (Input.GetButtonDown(XboxInputName.B))
            {
                onDialogueOptionAct(ConversationActionBox.ActionBoxId.Box_3);

                onActionAct(2);

                onCloseMenu();
            }
            else if (Input.GetButtonDown(XboxInputName.LeftBumper))
            {
                //Input Debug Panel
                OnDebugPanelToggle?.Invoke();
            }
        }

        private void onLeftArrow()
        {
            OnLeftArrow?.Invoke();
        }

        private void onRightArrow()
        {
            OnRightArrow?.Invoke();
        }

        private void onUpArrow()
        {
            OnUpArrow?.Invoke();
        }

        private void onDownArrow()
        {
            OnDownArrow?.Invoke();
        }

        private void onSubmit()
        {
            OnSubmit?.Invoke();
        }

        private void onWorldAction()
        {
            // The world action always targets the screen centre, for example (960, 540, 0) on a
            // 1920x1080 screen.
            OnWorldAction?.Invoke(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0));
        }

        private void onSkipDialogue()
        {
            OnSkipDialogue?.Invoke();
        }

        private void onTaskMenuToggle()
        {
            OnTaskMenuToggle?.Invoke();
        }

        private void onEscapeMenuToggle()
        {
            OnEscapeMenuToggle?.Invoke();
        }

        private void onDialogueOptionAct(ConversationActionBox.ActionBoxId boxID)
        {
            OnDialogueOptionAct?.Invoke(boxID);
        }

        private void onInventoryMenuToggle()
        {
            OnInventoryMenuToggle?.Invoke();
        }

        private void onActionAct(int index)
        {
            OnActionAct?.Invoke(index);
        }

        private void onCloseMenu()
        {
            OnCloseMenu?.Invoke();
        }
    }
}
