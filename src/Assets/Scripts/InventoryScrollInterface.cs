/*
 * Scrolls an inventory strip sideways with touch drags, flick inertia and snapping. While
 * scrollIsActive, a single finger drags positionX directly and records a flick speed. After
 * release the speed decays, and a position past leftPositionX or rightPositionX eases back inside.
 * Once the speed drops under 1, the strip eases to a multiple of itemsPositionXStep. Enable and
 * Disable switch scrolling and clear the press state; Init zeroes the position and the speed.
 */
using UnityEngine;


public class InventoryScrollInterface : MonoBehaviour
{
    
    public float inartia = 2;
    public float speedSmooth = 3;
    public float smooth = 2;
    public int itemsPositionXStep = 7;

    public Camera referenceCamera;
    public float leftPositionX = 0;
    public float rightPositionX = 0;

    private bool buttonPressed = false;
    private bool scrollIsActive = false;

    private float positionX;
    private float currentSpeedX = 0;
    private bool targetCalculated;
    private float targetPositionX = 0;
    
    private int minMul;
    private int currentItemPointer = 0;

    // Use this for initialization
    void Start()
    {
        positionX = 0;
        if (referenceCamera == null)
        {
            referenceCamera = Engine.GetGUICamera();
        }
    }


    public void Init()
    {
        positionX = 0;
        targetPositionX = 0;
        currentSpeedX = 0;
        transform.localPosition = new Vector3(positionX, transform.localPosition.y, transform.localPosition.z);
    }

    public void Enable()
    {
        targetCalculated = false;
        buttonPressed = false;
        scrollIsActive = true;
    }

    public void Disable()
    {
        targetCalculated = false;
        buttonPressed = false;
        scrollIsActive = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (scrollIsActive)
        {
            mobileUpdate();
        }
    }

    private void mobileUpdate()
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
                targetCalculated = false;
                buttonPressed = false;
            }

            if (buttonPressed)
            {
                // The speed is the finger's pixels per second divided by screen height, scaled by
                // inartia. A zero deltaTime can give NaN or infinity, which the next check resets
                // to 0.
                currentSpeedX = touch.deltaPosition.x / touch.deltaTime / Screen.height * inartia;

                if (float.IsNaN(currentSpeedX) || float.IsInfinity(currentSpeedX))
                {
                    currentSpeedX = 0;
                }
                // Scales the drag so that a swipe across the full screen width moves the strip 2 ×
                // orthographicSize world units.
                positionX += (touch.deltaPosition.x / Screen.width * referenceCamera.orthographicSize * 2);
            }
        }


        if (!buttonPressed)
        {
            currentSpeedX = Mathf.Lerp(currentSpeedX, 0, Time.deltaTime * speedSmooth);

            positionX += currentSpeedX * Time.deltaTime;

            if (positionX > rightPositionX)
            {
                positionX = Mathf.Lerp(positionX, rightPositionX, Time.deltaTime * smooth);
            }
            else
                if (positionX < leftPositionX)
                {

                    positionX = Mathf.Lerp(positionX, leftPositionX, Time.deltaTime * smooth);
                }
                else
                    if (Mathf.Abs(currentSpeedX) < 1f)
                    {
                        // The snap target is computed once per release; targetCalculated is
                        // cleared on touch end, in Enable and in Disable.
                        if (!targetCalculated)
                        {
                            CalculateTargetPosition(transform.localPosition.x);
                        }
                        positionX = Mathf.Lerp(positionX, targetPositionX, Time.deltaTime * smooth);
                    }
        }

        transform.localPosition = new Vector3(positionX, transform.localPosition.y, transform.localPosition.z);
    }

    private void CalculateTargetPosition(float x)
    {
        minMul = 0;

        // Steps minMul down from 0 by one step until it is at or below x, then snaps to that
        // multiple or the next one up. Example with step 7 and x = -10: minMul goes 0, -7, -14;
        // |-10 - (-14)| = 4 is not under 3.5, so the target is -7. A positive x leaves minMul at
        // 0, so it snaps to 0 or 7.
        while (minMul > x)
        {
            minMul -= itemsPositionXStep;
        }

        if (Mathf.Abs(x - minMul) < itemsPositionXStep / 2.0f)
        {
            targetPositionX = minMul;
        }
        else
        {
            targetPositionX = minMul + itemsPositionXStep;
        }
        targetCalculated = true;
    }
}
