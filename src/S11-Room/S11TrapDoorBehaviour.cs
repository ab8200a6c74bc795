/*
 * Runs the trap door that takes the player down to the cave. Start builds a one-button action
 * panel whose button calls GoToBasement. Tapping the door outside the intro locks touch input and
 * opens that panel. If the door is unlocked, GoToBasementCoroutine walks the character to the door
 * and parents them to the elevator. It plays the descent and then changes scene. Otherwise it
 * shows a locked message and gives input back. Touch input stays off through a successful descent
 * until the scene changes.
 */
using UnityEngine;
using System.Collections;
using Brisatec.Settings;
using Brisatec.UI;


/*=============================================================================
 * Class S11TrapDoorBehaviour
 *==============================================================================*/
/// <summary>
/// This class handles S11TrapDoor interactive object behaviour<br>
/// </summary>
[AddComponentMenu("Behaviours/S11-Room/S11TrapDoorBehaviour")]
[RequireComponent(typeof (InteractiveObject))]
public class S11TrapDoorBehaviour : InteractiveObjectBehaviour
{    
    public CharacterMotionController PathDefaultToDrawer;
    public CharacterMotionController PathDrawerRotate;
    public CharacterMotionController PathDrawerToTrapDoor;
    public Transform parentingTranform;
    public CinematicCameraController cinematicMotionController;
    public AudioSource elevatorAudioSource;
    public AudioClip elevatorDownAudioClip;

    const string elevatorDownAnimation = "elevator-down";

	bool behaveIsDone = true;
   
    MultipleActionsData trapDoorMultipleActionsData;
    
	void Start()
	{
        // The false argument is passed as the button's third ButtonData value; its meaning is
        // defined by MultipleActionsData.
        trapDoorMultipleActionsData = new MultipleActionsData(new MultipleActionsData.ButtonData[]{new MultipleActionsData.ButtonData (BrisatecExtensions.GetSprite(UIImageType.ElevatorDownActionPanelButton), GoToBasement, false)});
	}
    
	public override
	void Behave()
	{
        if (behaveIsDone && !Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.GAME_INTRO))
        {
			Engine.SetTouchEnabled(false);
            behaveIsDone = false;
            ShowElevatorActionOptions();
        }
    }

	void ShowElevatorActionOptions()
	{
		// The generic conversation exit flag is cleared before the panel opens.
		Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S00_GENERIC_CONVERSATION_ACTION_EXIT);
        Engine.OpenMultipleActionsPanel(trapDoorMultipleActionsData);
		// The busy flag is cleared as soon as the panel is shown, so it does not cover the descent
		// itself.
		behaveIsDone = true;
    }

    public void GoToBasement()
    {
        StartCoroutine(GoToBasementCoroutine());
    }
    
    public IEnumerator GoToBasementCoroutine()
    {
        if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S11_TRAP_DOOR_UNLOCKED))
        {
            Engine.GetCameraManager().CinematicMaskOpen();
            Engine.GetCameraManager().StartCinematicCameraAnimation(cinematicMotionController);
            // The walk to the drawer is skipped when the character is already standing at it.
            if (!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S11_CHARACTER_DRAWER_POSITION))
            {
                // Move returns the length of the path in seconds, and the coroutine waits exactly
                // that long.
                yield return new WaitForSeconds(Engine.GetCharacterMotor().Move(PathDefaultToDrawer));
            }
            yield return new WaitForSeconds(Engine.GetCharacterMotor().Move(PathDrawerToTrapDoor));
            yield return new WaitForSeconds(0.5f);

            // Parenting the character to this transform makes them ride the elevator animation
            // down instead of staying in place.
            Engine.GetCharacterMotor().ParentingEnable(parentingTranform);

            elevatorAudioSource.clip = elevatorDownAudioClip;
            elevatorAudioSource.volume = 1;
            elevatorAudioSource.Play();
            AnimationManager.PlayAnimation(gameObject, elevatorDownAnimation);

            // Waits one full play of the elevator clip on this object before unparenting and
            // loading the cave.
            yield return new WaitForSeconds(gameObject.GetComponent<Animation>()[elevatorDownAnimation].length);

            Engine.GetCharacterMotor().ParentingDisable();
            Engine.GetSceneManager().ChangeScene(SCENE.CAVE, LOCATION.CAVE_FROM_ROOM, true);
        }
        else
        {
            LockTrapDoorMessage();
        }
	}
    
    /// <summary>
    /// Shows the locked-door line and gives touch input back. The busy flag is reset as well.
    /// </summary>
    void LockTrapDoorMessage()
    {
        Engine.GetDialogBallon().PopGenericExamine("D11_TRAPDOOR");
        Engine.SetTouchEnabled(true);
        behaveIsDone = true;
    }
}
