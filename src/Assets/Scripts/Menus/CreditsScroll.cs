/*
 * Scrolls a credits panel by one-finger drag, with inertia after release and an elastic pull back
 * inside configured bounds. Update tracks X and Y positions in its own fields, not read back from
 * the transform. While a touch is held, each frame adds the drag delta and records a fling speed.
 * After release, that speed decays, optional auto-scroll advances Y, and out-of-range values ease
 * toward the bounds. Only the axis chosen by scrollDirection is written to the transform.
 */
using UnityEngine;

public class CreditsScroll : MonoBehaviour
{
    public enum SCROLL_DIRECTION { HORIZONTAL, VERTICAL };

    public SCROLL_DIRECTION scrollDirection = SCROLL_DIRECTION.VERTICAL;
    /// <summary>
    /// Together with BOTTOM_POSITION_Y this bounds Y to [TOP, BOTTOM]: above BOTTOM is pulled down
    /// to BOTTOM and below TOP is pulled up, so TOP must not exceed BOTTOM.
    /// </summary>
    public float TOP_POSITION_Y = -210;
    public float BOTTOM_POSITION_Y = -106;
    public float RIGHT_POSITION_X = 50;
    public float LEFT_POSITION_X;

    public bool autoMove;

    public Camera referenceCamera;
    public float speed = 1.5f;
    public float inartia = 2;

    public float speedSmooth = 3;

    /// <summary>
    /// Set on Began and cleared on Ended of a single touch; while set, decay, auto-scroll and bound
    /// easing are all suspended.
    /// </summary>
    private bool buttonPressed = false;
    private float positionY;
    private float positionX;
    private const float smooth = 2;

    private float currentSpeedY;
    private float currentSpeedX;

    // Use this for initialization
    void Start()
    {
        // Scrolling starts from wherever the panel was placed, not from a bound.
        positionY = transform.localPosition.y;
        positionX = transform.localPosition.x;
        if (referenceCamera == null)
        {
            referenceCamera = Engine.GetGUICamera();
        }
    }


    // Update is called once per frame
    void Update()
    {
        if (Input.touchCount == 1)
        {
            Touch touch = Input.GetTouch(0);

            if (touch.phase == TouchPhase.Began)
            {
                buttonPressed = true;
            }
            if (touch.phase == TouchPhase.Ended)
            {
                buttonPressed = false;
            }

            if (buttonPressed)
            {
                // Fling speed in local units per second, e.g. 10 px over 0.0167 s on a 1080 px
                // tall screen with inartia 2 gives 10/0.0167/1080*2 ≈ 1.11.
                currentSpeedY = touch.deltaPosition.y / touch.deltaTime / Screen.height * inartia;
                currentSpeedX = touch.deltaPosition.x / touch.deltaTime / Screen.height * inartia;

                // A zero touch deltaTime makes the division infinite or NaN, which would poison
                // the position fields for good.
                if (float.IsNaN(currentSpeedY) || float.IsInfinity(currentSpeedY))
                {
                    currentSpeedY = 0;
                }
                if (float.IsNaN(currentSpeedX) || float.IsInfinity(currentSpeedX))
                {
                    currentSpeedX = 0;
                }

                // A 10 px drag with orthographic size 5 on a 1920 px wide screen adds 10/1920*10 ≈
                // 0.052.
                positionY += (touch.deltaPosition.y / Screen.width * referenceCamera.orthographicSize * 2);
                positionX += (touch.deltaPosition.x / Screen.width * referenceCamera.orthographicSize * 2);
            }
        }


        // Auto-scroll stops once Y reaches BOTTOM_POSITION_Y.
        if (!buttonPressed && autoMove && positionY < BOTTOM_POSITION_Y)
        {
            positionY += speed * Time.deltaTime;
        }


        if (!buttonPressed)
        {
            {
                // At 60 fps with speedSmooth 3, t ≈ 0.05, so about 95% of the speed survives each
                // frame.
                currentSpeedY = Mathf.Lerp(currentSpeedY, 0, Time.deltaTime * speedSmooth);
                currentSpeedX = Mathf.Lerp(currentSpeedX, 0, Time.deltaTime * speedSmooth);

                positionY += currentSpeedY * Time.deltaTime;
                positionX += currentSpeedX * Time.deltaTime;

                if (positionY > BOTTOM_POSITION_Y)
                {
                    // Eases rather than clamps: at 60 fps t ≈ 0.033, so Y = -96 against a bound of
                    // -106 becomes about -96.33.
                    positionY = Mathf.Lerp(positionY, BOTTOM_POSITION_Y, Time.deltaTime * smooth);
                }

                if (positionY < TOP_POSITION_Y)
                {
                    positionY = Mathf.Lerp(positionY, TOP_POSITION_Y, Time.deltaTime * smooth);
                }

                if (positionX > RIGHT_POSITION_X)
                {
                    positionX = Mathf.Lerp(positionX, RIGHT_POSITION_X, Time.deltaTime * smooth);
                }

                if (positionX < LEFT_POSITION_X)
                {
                    positionX = Mathf.Lerp(positionX, LEFT_POSITION_X, Time.deltaTime * smooth);
                }
            }
        }

        // The unused axis keeps the transform's current value.
        switch (scrollDirection)
        {
            case SCROLL_DIRECTION.VERTICAL:
                transform.localPosition = new Vector3(transform.localPosition.x, positionY, transform.localPosition.z);
                break;
            case SCROLL_DIRECTION.HORIZONTAL:
                transform.localPosition = new Vector3(positionX, transform.localPosition.y, transform.localPosition.z);
                break;
        }
    }
}
