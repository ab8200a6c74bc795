/*
 * Drives the dump's rail cart in both directions. Start builds a one-button action panel that
 * calls GoToBridge, and snaps the back door open if the saved flag says so. ComeFromBridge rides
 * the character in on the cart, opens the door and walks them to the ground. GoToBridgeCoroutine
 * walks them in, closes the door, plays the same travel clip reversed and changes scene.
 * BackDoorOpen and BackDoorClose keep the saved flag in step with the door animation.
 */
#region Using Directives

using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Brisatec;
using Brisatec.UI;
using Brisatec.Settings;

#endregion

[AddComponentMenu("Behaviours/S19-Dump/S19CarBehaviour")]
public class S19CarBehaviour : InteractiveObjectBehaviour
{
    #region Public Variables
    public Transform characterParenting;

    public GameObject backDoor;
    public AnimationClip backDoorOpenAnimationClip;
    public AnimationClip travelFromBridgeAnimationClip;

    public CinematicCameraController cccCar;
    public CharacterMotionController pathToCar;
    public CharacterMotionController pathToGround;
    public AudioSource cartAudio;
    public AudioClip cartAudioClipFadeIn;
    public AudioClip cartAudioClipFadeOut;
    #endregion

    #region Private Variables
    private MultipleActionsData carMultipleActionsData;
    private bool behaveIsDone = true;
    #endregion

    #region Unity Functions
    void Start()
    {
        carMultipleActionsData = new MultipleActionsData(
            new MultipleActionsData.ButtonData[]
            {
                new MultipleActionsData.ButtonData(
                    BrisatecExtensions.GetSprite(UIImageType.RideCartActionPanelButton),
                    delegate { GoToBridge(); }, false) 
            }
        );

        if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S19_RAIL_CAR_BACK_DOOR_OPENED))
        {
            AnimationManager.SetAnimationToEndFrame(backDoor, backDoorOpenAnimationClip.name);
        }
    }
    #endregion

    #region Private Functions
    void ShowActionOptions()
    {
        Engine.OpenMultipleActionsPanel(carMultipleActionsData);

        // Reset as soon as the panel opens, so a later tap can reopen it. Touch is not re-enabled
        // here.
        behaveIsDone = true;
    }
    #endregion

    #region Public Functions

    public override void Behave()
    {
        if(behaveIsDone)
        {
            Engine.SetTouchEnabled(false);

            behaveIsDone = false;

            ShowActionOptions();
        }
    }

    public float BackDoorOpen()
    {
        AnimationManager.PlayAnimation(backDoor, backDoorOpenAnimationClip.name);

        Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S19_RAIL_CAR_BACK_DOOR_OPENED);

        return backDoorOpenAnimationClip.length;
    }

    public float BackDoorClose()
    {
        // The third argument plays the opening clip reversed, so the close takes the same length.
        AnimationManager.PlayAnimation(backDoor, backDoorOpenAnimationClip.name, true);

        Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S19_RAIL_CAR_BACK_DOOR_OPENED);

        return backDoorOpenAnimationClip.length;
    }

    public IEnumerator ComeFromBridge()
    {
        // Parenting to the cart makes the character move with the travel clip. It is released once
        // the clip length has passed.
        Engine.GetCharacterMotor().ParentingEnable(characterParenting);

        cartAudio.clip = cartAudioClipFadeIn;
        cartAudio.Play();
       
        AnimationManager.PlayAnimation(gameObject, travelFromBridgeAnimationClip.name);

        yield return new WaitForSeconds(travelFromBridgeAnimationClip.length);

        Engine.GetCharacterMotor().ParentingDisable();

        yield return new WaitForSeconds(BackDoorOpen());

        yield return new WaitForSeconds(Engine.GetCharacterMotor().Move(pathToGround));
    }

    void GoToBridge()
    {
        StartCoroutine(GoToBridgeCoroutine());
    }

    public IEnumerator GoToBridgeCoroutine()
    {
        // An empty parameter array opens the mask with no options such as FastForwardDisabled.
        Engine.GetCameraManager().CinematicMaskOpen(new CinematicParam[0]);
        Engine.GetCameraManager().StartCinematicCameraAnimation(cccCar); // cinematic
        yield return new WaitForSeconds(Engine.GetCharacterMotor().Move(pathToCar));

        yield return new WaitForSeconds(BackDoorClose());

        Engine.GetCharacterMotor().ParentingEnable(characterParenting);

        cartAudio.clip = cartAudioClipFadeOut;
        cartAudio.Play();

        AnimationManager.PlayAnimation(gameObject, travelFromBridgeAnimationClip.name, true);

        // Waits a fixed 4 s, not the travel clip length, before loading the bridge.
        yield return new WaitForSeconds(4);

        Engine.GetSceneManager().ChangeScene(SCENE.BRIDGE, LOCATION.BRIDGE_FROM_DUMP, false);
    }
    #endregion
}
