/*
 * Slides the rail cart door open once, with no way back. Both the saved flag and the latch block
 * any second run.
 */
using UnityEngine;

/// <summary>
/// S31_Desert_Relics. Open Railcart door.
/// </summary> 
[AddComponentMenu("Behaviours/S31-Desert Relics/S31RailCartDoorBehaviour")]
public class S31RailCartDoorBehaviour : InteractiveObjectBehaviour
{
    public AnimationClip doorMoveAnimationClip;
    public AudioSource slideDoorAudioSource;
    private bool behaveIsDone = true;

	// Use this for initialization
	private void Start () 
	{
        if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S31_RAILCART_DOOR_MOVED))
        {
            // Leaving the latch false when the door is already moved means Behave can never act in
            // this scene.
            behaveIsDone = false;
            AnimationManager.SetAnimationToEndFrame(gameObject, doorMoveAnimationClip.name);
        }
	}

    public override void Behave()
    {
        if (behaveIsDone && !Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S31_RAILCART_DOOR_MOVED))
        {
            behaveIsDone = false;

            slideDoorAudioSource.Play();

            AnimationManager.PlayAnimation(gameObject, doorMoveAnimationClip.name);

            // The flag is set and saved right away rather than after the animation, and touch is
            // never disabled here, so play continues while the door slides.
            Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S31_RAILCART_DOOR_MOVED);
            IOManager.SaveGame();
        }
    }
}
