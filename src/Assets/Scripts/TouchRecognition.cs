/*
 * Recognises taps from raw touches and routes them to InteractiveObject components.
 * MobileInterface follows a gesture from the first touch until all fingers lift:
 * CheckNumberOfTouches sets the mode, and summed squared movement marks a slide. On release, a
 * one-finger touch that is not a slide and lasts at most TAP_MAX_DURATION seconds becomes a Tap at
 * the point where it began. Tap casts rays through the GUI camera and the active camera, and sets
 * the static tapped and interactiveObjectTapped fields that Update clears every frame.
 */
using UnityEngine;

public class TouchRecognition : MonoBehaviour
{ 
    /// <summary>
    /// Per-frame results for other scripts to read; Tap sets them, and Update resets all three to
    /// false or null.
    /// </summary>
    public static bool tapped;
    public static bool doubleTapped;
    public static InteractiveObject interactiveObjectTapped;

    public GameObject tapIndicator;
    public AnimationClip tapIndicatorAnimationClip;

    public const float RAY_DISTANCE = 150;
    private const float TAP_MAX_DURATION = 0.5f;
    private const float TAP_MAX_DURATION_INVENTORY_EXAMINE = 0.5f;
    private const float WAIT_TO_OTHER_TOUCHES_DURATION = 0.15f;
    private const float SLIDE_MIN_DURATION = 0.01f;
    private const float LOW_RESOLUTION_SLIDE_RECOGNITION = 0.0003f;
    private const float DEFAULT_SLIDE_RECOGNINTION = 0.0001f;
    private const KeyCode RIGHT_BUTTON_KEY = KeyCode.LeftControl;
    private RaycastHit hit;
    private Ray ray;

    private Vector3 tapIndicatorPosition;

    private int touchEndedIndex;
    private float touchTimer;
    private float totalGestureDistance;
    private float slideRecognition;
    private bool isSlide;
    private Vector3 touchPosition;

    private Vector3 hitPoint = Vector3.zero; //casted ray's hitPoint Position;

    private bool firstTouch = true;

    private enum INTERFACE_MODE
    {
        NULL = 0, ONE_TOUCH = 1, TWO_TOUCHES = 2, THREE_TOUCHES = 3
    }

    private INTERFACE_MODE interfaceMode;

    private ColorLerpAnimation tapIndicatorColorAnim;

    private MeshRenderer tapIndicatorMeshrenderer;


    // Use this for initialization
    private void Start()
    {
        // The threshold is in squared pixels, to match the sum of per-frame sqrMagnitude values in
        // MobileInterface, so slow drags build up less than fast ones. At a width of 800: 800 ×
        // 800 × 0.0003 = 192. At 1920: 1920 × 1920 × 0.0001 ≈ 369.
        slideRecognition = Screen.width * Screen.width * DEFAULT_SLIDE_RECOGNINTION;

        if (Screen.width < 1000)
        {
            slideRecognition = Screen.width * Screen.width * LOW_RESOLUTION_SLIDE_RECOGNITION;
        }

        tapIndicatorColorAnim = tapIndicator.GetComponent<ColorLerpAnimation>();
        tapIndicatorMeshrenderer = tapIndicator.GetComponent<MeshRenderer>();
    }

    private void TapIndicatorAnimation(Vector2 tapPosition)
    {
        // No indicator is shown when the engine setting is off, in the listed menu scenes, or
        // while the inventory is open.
        if (!Engine.IsTapIndicatorEnabled())
            return;

        //scenes wich desn't need animation
        if (Engine.GetSceneManager().GetCurrentScene() == (SCENE.MAIN_MENU) ||
            Engine.GetSceneManager().GetCurrentScene() == SCENE.GAME_ADV_MENU ||
            Engine.GetSceneManager().GetCurrentScene() == SCENE.ACHIEVEMENTS_MENU ||
            Engine.GetSceneManager().GetCurrentScene() == SCENE.VERSION_MESSAGE ||
            Engine.GetSceneManager().GetCurrentScene() == SCENE.CREDITS_SCENE)
        {
            return;
        }

        if (Engine.GetInventory().IsOpen())
        {
            return;
        }

        tapIndicatorMeshrenderer.enabled = false;
        // Converts the tap to GUI world space but keeps the indicator's own z.
        tapIndicatorPosition = Engine.GetGUICamera().ScreenToWorldPoint(tapPosition);
        tapIndicator.transform.position = new Vector3(tapIndicatorPosition.x, tapIndicatorPosition.y, tapIndicator.transform.position.z);

        AnimationManager.PlayAnimation(tapIndicator, tapIndicatorAnimationClip.name);
        tapIndicatorColorAnim.ColorLerp(tapIndicatorAnimationClip.length);
    }

    private void Tap(Vector3 _touchPosition)
    {
        // Outside World interactivity mode the tap is dropped entirely; even tapped stays false.
        if (Brisatec.Framework.PlayerInteractivityManager.PlayerInteractivityMode != PlayerInteractivityMode.World) return;
        tapped = true;
        // With touch on, the tap acts on objects. With touch off, the else branch only records the
        // tapped object and hit point, without calling Behave.
        if (Engine.IsTouchEnabled())
        {         
            TapIndicatorAnimation(_touchPosition);

            ray = Engine.GetGUICamera().ScreenPointToRay(_touchPosition);
            // A first ray of length 100 through the GUI camera looks for an object tagged
            // DIALOG_BALLOON. Both branches hide the balloon, but a hit on the balloon keeps the
            // tap from reaching the world.
            if (Physics.Raycast(ray, out hit, 100) && hit.collider.gameObject.GetComponent<InteractiveObject>() != null &&
                hit.collider.gameObject.GetComponent<InteractiveObject>().ContainsTag("DIALOG_BALLOON"))
            {
                Engine.GetDialogBallon().Hide();
            }
            else
            {
                Engine.GetDialogBallon().Hide();
                // The world ray goes through the active camera, up to RAY_DISTANCE.
                ray = Engine.GetActiveCamera().ScreenPointToRay(_touchPosition);

                if (Physics.Raycast(ray, out hit, RAY_DISTANCE))
                {
                    if (hit.collider.gameObject.GetComponent<InteractiveObject>() != null)
                    {
                        hitPoint = hit.point;
                        interactiveObjectTapped = hit.collider.gameObject.GetComponent<InteractiveObject>();
                        hit.collider.gameObject.GetComponent<InteractiveObject>().Behave();
                    }
                    else if (Engine.GetInventory().GetSelectedItem() != INVENTORY_ITEM.NULL)
                    {
                        StartCoroutine(Engine.GetInventory().RejectSelectedItem());
                    }
                }
                else if (Engine.GetInventory().GetSelectedItem() != INVENTORY_ITEM.NULL)
                {
                    StartCoroutine(Engine.GetInventory().RejectSelectedItem());
                }
            }
        }
        else if (Engine.GetActiveCamera() != null)
        {
            ray = Engine.GetActiveCamera().ScreenPointToRay(_touchPosition);
            if (Physics.Raycast(ray, out hit, RAY_DISTANCE))
            {
                if (hit.collider.gameObject.GetComponent<InteractiveObject>() != null)
                {
                    hitPoint = hit.point;
                    interactiveObjectTapped = hit.collider.gameObject.GetComponent<InteractiveObject>();
                }
            }
        }
    }

    [System.Obsolete("We don't use this method anymore. We manage inventory panel from InteractWithWorld class.")]
    void InventoryPanelAction()
    {
    }

    // Update is called once per frame
    private void Update()
    {
        // Cleared each frame, so a tap is visible only until this Update next runs.
        tapped = false;
        doubleTapped = false;
        interactiveObjectTapped = null;
    }

    private void MobileInterface()
    {
        if (Input.touchCount > 0)
        {
            // touchTimer is zeroed when a gesture's first finger lands and keeps counting while
            // any finger stays down.
            if (firstTouch)
            {
                firstTouch = false;
                touchTimer = 0;
            }

            CheckNumberOfTouches();
            touchTimer += Time.deltaTime;

            // Only the first touch's movement counts, and only until the gesture becomes a slide.
            if (interfaceMode == INTERFACE_MODE.ONE_TOUCH && !isSlide)
            {
                totalGestureDistance += Input.touches[0].deltaPosition.sqrMagnitude;
                if (totalGestureDistance > slideRecognition)
                {
                    isSlide = true;
                }
            }
        }
        else
        {
            // Example: a 0.3 s touch that stays under slideRecognition taps at touchPosition; a
            // 0.6 s hold, or a gesture in NULL mode, gives no tap.
            if (interfaceMode == INTERFACE_MODE.ONE_TOUCH && !isSlide && touchTimer <= TAP_MAX_DURATION)
            {
                Tap(touchPosition);
            }

            if (interfaceMode == INTERFACE_MODE.TWO_TOUCHES)
            {
                InventoryPanelAction();
            }

            if (interfaceMode == INTERFACE_MODE.THREE_TOUCHES)
            {
            }

            // Resets per-gesture state once all fingers lift; touchTimer is zeroed at the next
            // first touch instead.
            InitInterfaceMode();
        }
    }

    private void InitInterfaceMode()
    {
        totalGestureDistance = 0;
        isSlide = false;
        firstTouch = true;
        interfaceMode = INTERFACE_MODE.NULL;
    }

    private void CheckNumberOfTouches()
    {
        if (Input.touchCount == 1)
        {
            Touch firstTouch = Input.touches[0];
            if (firstTouch.phase == TouchPhase.Began)
            {
                interfaceMode = INTERFACE_MODE.ONE_TOUCH;
                // The tap position is the point where the finger went down, not where it lifted.
                touchPosition = firstTouch.position;
            }
        }

        if (Input.touchCount == 2)
        {
            Touch initialSecondTouch = Input.touches[1];
            if (initialSecondTouch.phase == TouchPhase.Began)
            {
                // A second or third finger that lands within 0.15 s of the first switches to
                // TWO_TOUCHES or THREE_TOUCHES. A later one sets NULL, so that gesture gives no
                // tap.
                if (touchTimer <= WAIT_TO_OTHER_TOUCHES_DURATION)
                {
                    interfaceMode = INTERFACE_MODE.TWO_TOUCHES;
                }
                else
                {
                    interfaceMode = INTERFACE_MODE.NULL;
                }
            }
        }

        if (Input.touchCount == 3)
        {
            Touch initialThirdTouch = Input.touches[2];
            if (initialThirdTouch.phase == TouchPhase.Began)
            {
                if (touchTimer <= WAIT_TO_OTHER_TOUCHES_DURATION)
                {
                    interfaceMode = INTERFACE_MODE.THREE_TOUCHES;
                }
                else
                {
                    interfaceMode = INTERFACE_MODE.NULL;
                }
            }
        }
    }
}
