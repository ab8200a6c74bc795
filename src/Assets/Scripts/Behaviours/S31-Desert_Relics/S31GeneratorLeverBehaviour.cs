/*
 * Handles the generator lever, which charges the capsule only when every other piece of the
 * generator puzzle is in place. Behave reads the shared flags in a fixed order, and the first
 * match wins: an open lid, an unplugged cable and an already charged capsule each show a dialog
 * and unlock at once. A placed crystal starts the charging cinematic. Any other case only moves
 * the lever up and down. In both coroutine branches, touch and the behaveIsDone latch are released
 * only when the coroutine ends.
 */
using System.Collections;
using UnityEngine;

public class S31GeneratorLeverBehaviour : InteractiveObjectBehaviour
{	
    public GameObject crystal;
    public AnimationClip leverAnimationClip;
    public S31CapsuleMeter capsuleMeter;
    public CinematicCameraController cccCharge;
    public CinematicCameraController cccGenerator;
    public AudioSource leverAudioSource;
    public AudioClip leverAudioClip;
    public AudioSource generatorAudioSource;
    public AudioClip generatorAudioClip;
    /// <summary>
    /// Re-entry latch. It is cleared when a press is accepted and set again by whichever branch
    /// finishes, so a second tap during a sequence is ignored.
    /// </summary>
    private bool behaveIsDone = true;

	private void Start ()
	{
	}

    public override void Behave()
    {
        if (behaveIsDone)
        {
            Engine.SetTouchEnabled(false);
            behaveIsDone = false;

			// S31_GENERATOR_TOP_OPENED
			if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S31_GENERATOR_TOP_OPENED))
			{
				Engine.GetDialogBallon().Pop("D31_LEVER_GENERATOR_TOP_IS_OPENED");
				behaveIsDone = true;  
				Engine.SetTouchEnabled(true);
			}
			// S31_CAPSULE_CABLE_PLUGGED
			else if(!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S31_CAPSULE_CABLE_PLUGGED))
			{
				Engine.GetDialogBallon().Pop("D31_LEVER_CAPSULE_CABLE_UNPLUGGED");
				behaveIsDone = true;  
				Engine.SetTouchEnabled(true);	
			}
			// S31_CAPSULE_CHARGED
			else if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S31_CAPSULE_CHARGED))
			{
				Engine.GetDialogBallon().Pop("D31_LEVER_CAPSULE_CHARGED");
				behaveIsDone = true;
				Engine.SetTouchEnabled(true);
			}
			// S31_GENERATOR_CRYSTAL_PLACED
			else if( Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S31_GENERATOR_CRYSTAL_PLACED) )
			{
				StartCoroutine(ChargeCapsule());
			}
			else
			{
				StartCoroutine(UseLeverWithoutCrystal());
			}
        }
    }
	
	/// <summary>
	/// Plays the lever clip at normal pitch and returns its length, so the caller can wait exactly
	/// as long as the motion lasts.
	/// </summary>
	private float LeverUp()
	{
        leverAudioSource.pitch = 1.0f;
		leverAudioSource.Play();
		AnimationManager.PlayAnimation(gameObject, leverAnimationClip.name);
		return leverAnimationClip.length;
	}
	
	/// <summary>
	/// Plays the same clip with the extra argument set to true, at a slightly lower pitch (0.95),
	/// so the return motion sounds different from LeverUp.
	/// </summary>
	private float LeverDown()
	{
        leverAudioSource.pitch = 0.95f;
		leverAudioSource.Play();
		AnimationManager.PlayAnimation(gameObject, leverAnimationClip.name, true);
		return leverAnimationClip.length;
	}
	
	private IEnumerator UseLeverWithoutCrystal()
	{
		yield return new WaitForSeconds(LeverUp());
		yield return new WaitForSeconds(LeverDown());
		Engine.GetDialogBallon().Pop("D31_LEVER_NOTHING");
		behaveIsDone = true;
		Engine.SetTouchEnabled(true);
	}
    
	/// <summary>
	/// Ignores the lever durations and uses fixed waits instead: 2 + 3 + 2 + 1 = 8 seconds from
	/// mask open to mask close.
	/// </summary>
	private IEnumerator ChargeCapsule()
	{
		Engine.GetCameraManager().CinematicMaskOpen();
		LeverUp();
        generatorAudioSource.PlayOneShot(generatorAudioClip);
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccCharge);
		yield return new WaitForSeconds(2.0f);

        //charge capsule crystal
		capsuleMeter.Charge();
        // The crystal is hidden at the moment the meter charges, so it looks drained into the
        // capsule.
        crystal.GetComponent<MeshRenderer>().enabled = false;
		yield return new WaitForSeconds(3.0f);
		
		//Show Generator
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccGenerator);
		yield return new WaitForSeconds(2.0f);
		
		LeverDown();
		yield return new WaitForSeconds(1.0f);
		
		Engine.GetCameraManager().CinematicMaskClose();
		// Setting this flag before saving makes the third branch of Behave catch every later
		// press.
		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S31_CAPSULE_CHARGED);
		IOManager.SaveGame();
        behaveIsDone = true;
        Engine.SetTouchEnabled(true);
    }
}
