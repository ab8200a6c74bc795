/*
 * Drives a software cursor drawn by a UI RectTransform and hides the system pointer every frame.
 * Awake makes the first manager the static instance, subscribes it to inventory item messages and
 * input events, and OnDestroy removes the same subscriptions. Input events move the cursor in
 * screen pixels or toggle its images. Update casts a ray from the active camera through the cursor
 * and picks a cursor type from what it hits. Changing the type runs a coroutine that turns the
 * animator's show flag off, waits, swaps the sprite and turns it back on. A selected item holds
 * the ITEM type until it is accepted, rejected or reset.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Brisatec.Inputs;

namespace Brisatec.Inputs
{
	public class CursorManager : MonoBehaviour {
        /// <summary>
        /// The instance the static members use, set in Awake by the first CursorManager.
        /// </summary>
        static CursorManager instance;

        public static bool HasCursor
        {
            get
            {
                return instance != null;
            }
        }

        public static Vector3 CursorPosition
        {
            get
            {
                // Falls back to Vector3.zero when no manager exists; HasCursor tells that case
                // apart from a cursor really at the origin.
                return instance != null ? instance.cursorRectTransform.position : Vector3.zero;
            }
        }

        #region Global Variables
        /// <summary>
        /// Update reads this every frame to enable or disable all cursor images, so it overrides
        /// the camera-rotation HideCursor/ShowCursor calls on the next frame.
        /// </summary>
        public static bool showCursor;
        #endregion

        #region Private Constants

        private const string LOCATION_CHANGE_TAG = "Location Change";

        #endregion

        #region Editor Variables
        [SerializeField]
        Image[] cursorImages;
        [SerializeField]
        Animator cursorAnimator;
        [SerializeField]
        RectTransform cursorRectTransform;
        #endregion

        #region Private Variables

        /// <summary>
        /// Starting at NULL means the first request for any other type is not skipped by
        /// SetCursor's equality check.
        /// </summary>
        CURSOR_TYPE currentCursorType = CURSOR_TYPE.NULL;
        readonly int SHOW_CURSOR_ANIM_PARAM_ID = Animator.StringToHash("ShowCursorBool");

        Vector3 m_cursorDelta;
        Ray ray;
        RaycastHit hit;

        #endregion

        void Awake()
        {
            if(instance == null)
            {
                instance = this;
            }
            else
            {
                // A second manager returns here before subscribing, so only the first one reacts
                // to messages and input.
                Debug.Log("You cannot have more than one cursor manager.");
                return;
            }

            Prime31.MessageKit.MessageKit<INVENTORY_ITEM>.addObserver(Brisatec.Framework.MessageType.ITEM_SELECTED, SetInventoryItemCursor);
            Prime31.MessageKit.MessageKit.addObserver(Brisatec.Framework.MessageType.ITEM_REJECTED, RejectInventoryItem);
            Prime31.MessageKit.MessageKit.addObserver(Brisatec.Framework.MessageType.ITEM_ACCEPTED, AcceptInventoryItem);
            Prime31.MessageKit.MessageKit.addObserver(Brisatec.Framework.MessageType.ITEM_RESETED, ResetInventoryCursor);
            
            InputManager.OnMoveCursor += moveCursor;

            InputManager.OnCameraRotationBegin += HideCursor;
            InputManager.OnCameraRotationEnd += ShowCursor;
        }

        void OnDestroy()
        {
            Prime31.MessageKit.MessageKit<INVENTORY_ITEM>.removeObserver(Brisatec.Framework.MessageType.ITEM_SELECTED, SetInventoryItemCursor);
            Prime31.MessageKit.MessageKit.removeObserver(Brisatec.Framework.MessageType.ITEM_REJECTED, RejectInventoryItem);
            Prime31.MessageKit.MessageKit.removeObserver(Brisatec.Framework.MessageType.ITEM_ACCEPTED, AcceptInventoryItem);
            Prime31.MessageKit.MessageKit.removeObserver(Brisatec.Framework.MessageType.ITEM_RESETED, ResetInventoryCursor);

            InputManager.OnMoveCursor -= moveCursor;

            InputManager.OnCameraRotationBegin -= HideCursor;
            InputManager.OnCameraRotationEnd -= ShowCursor;
        }

        void SetCursor(CURSOR_TYPE cursorType)
        {
            // Update asks for a type every frame, so repeats return here instead of restarting the
            // coroutine each frame.
            if (cursorType == currentCursorType)
                return;

            currentCursorType = cursorType;

            StartCoroutine("SetCursorIEnumerator");
        }

        void SetInventoryItemCursor(INVENTORY_ITEM item)
        {
            SetCursor(CURSOR_TYPE.ITEM);

            // Slot 2 holds the item picture and slot 0 the type sprite, so cursorImages needs at
            // least three entries.
            cursorImages[2].gameObject.SetActive(true);
            cursorImages[2].sprite = item.GetSprite();
        }

        void AcceptInventoryItem()
        {
            ResetInventoryCursor();
        }

        void RejectInventoryItem()
        {
            ResetInventoryCursor();
        }

        void ResetInventoryCursor()
        {
            // Leaving ITEM lets Update go back to choosing types from raycasts.
            SetCursor(CURSOR_TYPE.NULL);
            cursorImages[2].gameObject.SetActive(false);
        }

        IEnumerator SetCursorIEnumerator()
        {
            if (cursorAnimator.GetBool(SHOW_CURSOR_ANIM_PARAM_ID))
            {
                cursorAnimator.SetBool(SHOW_CURSOR_ANIM_PARAM_ID, false);
                yield return new WaitForSeconds(0.1f);
            }

            // currentCursorType is read after the wait, so a type set during the 0.1 s pause is
            // the one shown; for NULL the cursor stays hidden.
            if (currentCursorType != CURSOR_TYPE.NULL)
            {
                cursorImages[0].sprite = currentCursorType.GetSprite();
                cursorAnimator.SetBool(SHOW_CURSOR_ANIM_PARAM_ID, true);
            }
        }

        void HideCursor()
        {
            // Only the Image components are disabled, so the slot-2 GameObject state set by the
            // item handlers survives hide and show.
            for(int i = 0; i < cursorImages.Length; i++)
            {
                cursorImages[i].enabled = false;
            }
        }

        void ShowCursor()
        {
            for (int i = 0; i < cursorImages.Length; i++)
            {
                cursorImages[i].enabled = true;
            }
        }

        void moveCursor(Vector3 vector, bool isDelta)
        {
            // Example on an 800x600 screen: cursor at (100, 50) plus delta (-120, 30) gives (0,
            // 80), with x clamped at the left edge. Absolute positions are not clamped.
            if (isDelta)
            {
                cursorRectTransform.position =
                    new Vector3(Mathf.Clamp(cursorRectTransform.position.x + vector.x,0f, Screen.width),
                                Mathf.Clamp(cursorRectTransform.position.y + vector.y, 0f, Screen.height),
                                cursorRectTransform.position.z);
            }
            else
            {
                cursorRectTransform.position = vector;
            }
        }

        /// <summary>
        /// Both arguments are ignored; the cursor is just recentred.
        /// </summary>
        void centerCursor(float horizontal, float vertical)
        {
            CursorManager.LockCursor();
        }

        public static void LockCursor()
        {
            if (instance == null)
                return;

            // On a 1920x1080 screen this gives (960, 540, 0); z is reset to 0.
            instance.cursorRectTransform.position = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0);
        }

        public static void UnlockCursor()
        {
            if (instance == null)
                return;

            instance.cursorRectTransform.position = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0);
        }

        void OnDrawGizmos()
        {
            Gizmos.color = Color.green;
            // Shows in the Scene view the ray from the last Update.
            Gizmos.DrawRay(ray);
        }

        public void Update()
        {
            Cursor.visible = false;

            if (Engine.GetActiveCamera() == null)
                return;

            if (!showCursor)
                HideCursor();
            else
                ShowCursor();

            // The RectTransform position is read as a screen pixel point, matching the
            // screen-space clamp in moveCursor.
            ray = Engine.GetActiveCamera().ScreenPointToRay(cursorRectTransform.position);

            // While an item is held, the raycast is skipped so the item cursor stays.
            if (currentCursorType != CURSOR_TYPE.ITEM)
            {
                // Any mode other than World shows the UI cursor and skips the raycast.
                if(Brisatec.Framework.PlayerInteractivityManager.PlayerInteractivityMode != PlayerInteractivityMode.World)
                {
                    SetCursor(CURSOR_TYPE.UI);
                    return;
                }

                // Hits beyond RAY_DISTANCE count as a miss and give DEFAULT.
                if (Physics.Raycast(ray, out hit, InteractWithWorld.RAY_DISTANCE))
                {
                    // This test comes first, so an object with both a location-change marker and
                    // InteractiveObject shows GO_TO.
                    if (hit.transform.GetComponent<ChangePlayerCameraLocationBehaviour>() != null || hit.transform.tag == LOCATION_CHANGE_TAG)
                    {
                        SetCursor(CURSOR_TYPE.GO_TO);
                    }
                    else if(hit.transform.GetComponent<InteractiveObject>() != null)
                    {
                        SetCursor(CURSOR_TYPE.ACTION);
                    }
                    else
                    {
                        SetCursor(CURSOR_TYPE.DEFAULT);
                    }
                }
                else
                {
                    SetCursor(CURSOR_TYPE.DEFAULT);
                }
            }
        }
		
	}
}
