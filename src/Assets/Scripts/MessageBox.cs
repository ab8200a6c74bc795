/*
 * Shows a sliding message box and, for RESET_GAME, a hold-to-confirm game reset. DisplayMessageBox
 * shows the renderer, turns touch off and starts a slide to 0.3. Each Update advances the
 * SmoothStep slide, maps boxYLocationToScreenPersentage to a world Y and copies messageText to the
 * text mesh. A SIMPLE box closes when the finger lifts. A RESET_GAME box resets after a touch held
 * over 3 seconds, or shows a cancelled text if released sooner; either way CloseMessageBox slides
 * it out two seconds later.
 */
using UnityEngine;
using System.Collections;
using WELVEREX_MessagePanel;

public class MessageBox : MonoBehaviour
{

    private const float MESSAGE_DURATION = 4;
    private const float TOP_Y_POSITION = -194;
    private const float BOTTOM_Y_POSITION = -214;

    public TextMesh tutorialTextMesh;
    public MeshRenderer messageBoxMeshRenderer;

    public M0StartChapterPictureBehaviour[] startChapterPictureBehaviour;
    public ContinueButtonInit continueButtonInitBehaviour;

    public WELVEREX_MessagePanelUI mainMenuPanel;

    private string messageText;
    private Vector3 startCameraForwardVector;
    private MESSAGE_BOX_TYPE messageBoxType;
    private bool messageBoxIsOpened = false;
    private float touchTimer;
    private bool isTouching = false;

    public float boxYLocationToScreenPersentage = 1;

    private float positionY = BOTTOM_Y_POSITION;
    private bool moveTutorialBox;
    private float moveTurorialDuration;
    private float tutorialStartPosition;
    private float tutorialEndPosition;
    private float moveMessageBoxTimer;

    // Use this for initialization
    void Start()
    {

    }

    public void DisplayMessageBox(string message)
    {
        DisplayMessageBox(message, MESSAGE_BOX_TYPE.SIMPLE);
    }

    public void DisplayMessageBox(string message, MESSAGE_BOX_TYPE messageType)
    {
        messageBoxMeshRenderer.enabled = true;
        Engine.SetTouchEnabled(false);
        Brisatec.Inputs.CursorManager.showCursor = true;
        messageBoxType = messageType;
        messageText = message;
        // Setting this to 1 first makes the box slide in from the hidden bottom, even if an
        // earlier slide was still running.
        boxYLocationToScreenPersentage = 1;

        MoveMessageBox(0.3f, 1);

        messageBoxIsOpened = true;
    }

    private void MoveMessageBox(float _target, float _duration)
    {
        moveTutorialBox = false;

        // The slide starts from the current value, so a new move begins wherever the box is now;
        // Update then interpolates to _target over _duration seconds.
        tutorialStartPosition = boxYLocationToScreenPersentage;
        tutorialEndPosition = _target;
        moveTurorialDuration = _duration;
        moveMessageBoxTimer = 0;
        moveTutorialBox = true;
    }


    private IEnumerator CloseMessageBox(float timeBeforeClose)
    {
        yield return new WaitForSeconds(timeBeforeClose);

        // Slides out to 1; when that move ends, Update hides the renderer because the target is
        // above 0.9. Touch is turned on as the slide starts, not when it ends.
        MoveMessageBox(1, 1);

        Engine.SetTouchEnabled(true);
        // After a reset result is closed, the main menu panel is shown if one is assigned.
        if (messageBoxType == MESSAGE_BOX_TYPE.RESET_GAME && mainMenuPanel != null)
        {
            mainMenuPanel.ShowMessage();
        }
    }

    private void ResetGame()
    {
        // Resets the engine, relabels the continue button as New Game and reinitialises each
        // start-chapter picture.
        Engine.ResetGame(true);

        //Resetam controlul butonului de continue
        continueButtonInitBehaviour.SetToNewGame();

        //Resetam poza starilor in M0 Start Chapter
        foreach (M0StartChapterPictureBehaviour chapetrPictureBehaviour in startChapterPictureBehaviour)
        {
            chapetrPictureBehaviour.Init();
        }
    }
    // Update is called once per frame
    void Update()
    {

        if (moveTutorialBox)
        {
            moveMessageBoxTimer += Time.deltaTime;

            // SmoothStep clamps its fraction, so a last frame that overshoots the duration still
            // lands exactly on the target.
            boxYLocationToScreenPersentage = Mathf.SmoothStep(tutorialStartPosition, tutorialEndPosition, moveMessageBoxTimer / moveTurorialDuration);

            if (moveMessageBoxTimer >= moveTurorialDuration)
            {
                moveTutorialBox = false;
                if (tutorialEndPosition > .9)
                {
                    messageBoxMeshRenderer.enabled = false;
                }
            }
        }

        if (messageBoxIsOpened)
        {

            if (Input.touchCount > 0)
            {
                // Only the first touch is tracked. isTouching is set only by a touch that begins
                // while the box is open, so a finger already down when it opened does nothing.
                Touch touch = Input.touches[0];

                if (touch.phase == TouchPhase.Began)
                {
                    touchTimer = 0;
                    isTouching = true;
                }

                if (isTouching)
                {
                    if (messageBoxType == MESSAGE_BOX_TYPE.SIMPLE)
                    {
                        if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                        {
                            messageBoxIsOpened = false;
                            isTouching = false;

                            StartCoroutine(CloseMessageBox(0));
                        }
                    }
                    else if (messageBoxType == MESSAGE_BOX_TYPE.RESET_GAME)
                    {
                        // touchTimer adds up frame times only while this held touch is tracked;
                        // past 3 seconds the reset runs.
                        touchTimer += Time.deltaTime;
                        if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                        {
                            messageBoxIsOpened = false;
                            isTouching = false;
                            messageText = Language.T("M01_RESET_GAME_CANCELLED");

                            // Slides from the current place to 0.4 so the result text shows for
                            // two seconds before closing.
                            MoveMessageBox(0.4f, 1);

                            StartCoroutine(CloseMessageBox(2));
                        }
                        else if (touchTimer > 3)
                        {
                            messageBoxIsOpened = false;
                            isTouching = false;
                            ResetGame();
                            messageText = Language.T("M01_RESET_GAME_COMPLETED");

                            MoveMessageBox(0.4f, 1);

                            StartCoroutine(CloseMessageBox(2));

                        }
                    }
                }
            }
        }
        // The text is rewritten every frame, so a change to messageText shows on the next Update.
        tutorialTextMesh.text = messageText;

        // Maps 0..1 to a Y from TOP_Y_POSITION down to 20 units below it: 0.3 gives -200, and 1
        // gives -214, which equals BOTTOM_Y_POSITION.
        positionY = -20 * boxYLocationToScreenPersentage + TOP_Y_POSITION;

        transform.position = new Vector3(transform.position.x, positionY, transform.position.z);
    }
}
