/*
 * Scrolls a level menu sideways with one finger and snaps it to frame positions. During a drag,
 * positionX follows the finger. Once the gesture has travelled more than 1% of screen width,
 * engine touch is turned off, so a swipe does not also act as a tap. On release a target frame is
 * chosen, moved one frame further by a fast flick, and the menu eases toward it.
 */
using UnityEngine;

public class LevelMenuScroll : MonoBehaviour
{
    public float smooth = 2;
    public int framesCount = 5;
    public int framesStep = 18;

    private const float velocityLimit = 500;

    private bool buttonPressed = false;
    private float positionX;
    private float targetPositionX;
    private float distanceX;
    private float velocity;

    private int forceTarget = 0;

    private Vector2 prevClickPosition;
    private float totalGestureDistance;
    // Use this for initialization
    void Start()
    {
        positionX = transform.position.x;
        distanceX = Input.mousePosition.x;
        buttonPressed = false;
    }

    private void CalculateTargetPosition(float x)
    {
        // Rounds x to the nearest multiple of framesStep, adds forceTarget frames, then clamps the
        // result between -framesStep*framesCount and 0. With step 18, count 5, x = -25 and
        // forceTarget +1: round(-1.39) = -1, so -18 + 18 = 0.
        targetPositionX = Mathf.RoundToInt(x / framesStep) * framesStep + framesStep * forceTarget;

        if (targetPositionX > 0)
        {
            targetPositionX = 0;
        }

        if (targetPositionX < framesStep * framesCount * -1)
        {
            targetPositionX = framesStep * framesCount * -1;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.touchCount == 1)
        {
            Touch touch = Input.GetTouch(0);
            // Velocity is in pixels per second of the last frame; at release, 500 or more in
            // either direction counts as a flick.
            velocity = (touch.deltaPosition.x) / Time.deltaTime;

            if (touch.phase == TouchPhase.Began)
            {
                // Touch is turned back on at each new press, so a tap that does not travel far
                // still reaches other objects.
                Engine.SetTouchEnabled(true);
                totalGestureDistance = 0;
                buttonPressed = true;
                forceTarget = 0;
            }

            if (touch.phase == TouchPhase.Ended)
            {
                buttonPressed = false;
                if (velocity >= velocityLimit)
                {
                    forceTarget = +1;
                }
                else if (velocity <= -velocityLimit)
                {
                    forceTarget = -1;
                }
                else
                {
                    forceTarget = 0;
                }

                CalculateTargetPosition(transform.position.x);
            }

            if (buttonPressed)
            {
                totalGestureDistance += touch.deltaPosition.magnitude;
                if (totalGestureDistance > Screen.width * 0.01f)
                {
                    Engine.SetTouchEnabled(false);
                }
                positionX += (touch.deltaPosition.x / Screen.width * Engine.GetGUICamera().orthographicSize * 2);
            }
        }

        if (!buttonPressed)
            positionX = Mathf.Lerp(transform.position.x, targetPositionX, Time.deltaTime * smooth);

        transform.position = new Vector3(positionX, transform.position.y, transform.position.z);
    }
}
