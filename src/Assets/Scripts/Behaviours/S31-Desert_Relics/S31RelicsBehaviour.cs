/*
 * Runs the first close look at the relics as a cinematic. It plays two camera moves and two timed
 * lines of dialog, then enables some colliders and disables others, records the flag, adds a task
 * and saves. After that, presses only show a short examine dialog. Touch and the latch are
 * released only after the full sequence.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// S31_Desert_Relics. Relics behaviour.
/// </summary> 
[AddComponentMenu("Behaviours/S31-Desert Relics/S31RelicsBehaviour")]
[RequireComponent(typeof(InteractiveObject))]
public class S31RelicsBehaviour : InteractiveObjectBehaviour
{
    public CinematicCameraController cccRelics;
    public CinematicCameraController cccRailcart;
    public Collider[] colliderToEnable;
    public Collider[] colliderToDisable;
    private bool behaveIsDone = true;

    public override void Behave()
    {
        if(behaveIsDone)
        {
            Engine.SetTouchEnabled(false);
            behaveIsDone = false;            
            
            if(!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S31_RELICS_EXAMINED))
            {
                StartCoroutine(RelicsExamine());
            }
            else
            {
                Engine.GetDialogBallon().Pop("D31_RELICS_EXAMINE");
                behaveIsDone = true;
                Engine.SetTouchEnabled(true);
            }  
        }
    }
    
    private IEnumerator RelicsExamine()
    {
		Engine.GetCameraManager().CinematicMaskOpen();
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccRelics);
        // Each camera move is waited on for the camera manager's reported total duration, with an
        // extra 2 seconds held on the relics shot.
        yield return new WaitForSeconds(Engine.GetCameraManager().GetCinematicControllerTotalDuration());
        yield return new WaitForSeconds(2.0f);
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccRailcart);
        yield return new WaitForSeconds(Engine.GetCameraManager().GetCinematicControllerTotalDuration());
        
        // Passing false and then calling Hide after 3 seconds gives each line a fixed time on
        // screen instead of waiting for the player.
        Engine.GetDialogBallon().Pop("D31_RELICS_1", false);
        yield return new WaitForSeconds(3.0f);
        Engine.GetDialogBallon().Hide();
        Engine.GetDialogBallon().Pop("D31_RELICS_2", false);
        yield return new WaitForSeconds(3.0f);
        Engine.GetDialogBallon().Hide();
        
        // The collider swap changes what can be clicked once the relics are seen. Empty arrays
        // simply skip their loop.
        for(int i = 0; i < colliderToEnable.Length; i++)
        {
            colliderToEnable[i].enabled = true;            
        }
        
        for(int i = 0; i < colliderToDisable.Length; i++)
        {
            colliderToDisable[i].enabled = false;
        }
        
		// The flag is set only at the end, so an interruption before this point replays the whole
		// cinematic next time.
		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S31_RELICS_EXAMINED);
		Engine.GetTaskManager().AddTask(TASK.LEVEL2_5_CLIMB_DOWN_THE_HILL);
		IOManager.SaveGame();
        yield return new WaitForSeconds(0.5f);

        behaveIsDone = true;
		Engine.SetTouchEnabled(true);
        // The mask closes after touch comes back, half a second after the save.
        Engine.GetCameraManager().CinematicMaskClose();
    }
}
