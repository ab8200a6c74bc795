/*
 * Handles taps on the crater, using two game-state flags to pick one of three results: a
 * frozen-crater line, a plain description, or a one-button jump panel. The panel data is built
 * once in Start, and its button calls CraterJump, which starts JumpInCrater. That coroutine locks
 * touch and walks the character to the rim under a cinematic camera. It then shows two timed
 * dialog lines, runs the jump path, and parents the character to an animated object. Last, it
 * plays the fall and teleport effects, reports an achievement and loads the volcano-heart scene.
 */
using UnityEngine;
using System.Collections;

/// ----------------------------------------------
/// <summary> S27 Crater's behaviour. </summary>
/// ----------------------------------------------
[AddComponentMenu("Behaviours/S27-Volcano/S27CraterBehaviour")]
public class S27CraterBehaviour : InteractiveObjectBehaviour
{
	public CinematicCameraController cccJump;
	public CharacterMotionController pathToJump;
	public CharacterMotionController pathJump;
	public GameObject jumpParent;
	public AnimationClip jumpParentAnimationClip;
	public ParticleSystem teleportationPS;
	public AudioSource volcanoJumpAudioSource;
	public AudioClip fallAudioClip;
    public AudioClip teleportationAudioClip;
	public WELVEREX_PlayAndStopAudioLayerBehvaiour lavaTransitionSoundFX;

	Brisatec.UI.MultipleActionsData craterJumpMultipleActionsData;

	/// ----------------------------------------------
	void Start () {    
	    craterJumpMultipleActionsData = new Brisatec.UI.MultipleActionsData(new Brisatec.UI.MultipleActionsData.ButtonData[] {
	        new Brisatec.UI.MultipleActionsData.ButtonData(BrisatecExtensions.GetSprite(Brisatec.Settings.UIImageType.CraterJumpActionPanelButton), CraterJump, false)
	    });		
	}

	/// ----------------------------------------------
	/// <summary> Behave this instance. </summary>
	/// ----------------------------------------------
	public override void Behave() {
		// The frozen flag is checked first, so once it is set the jump panel is never offered,
		// whatever the creature flag holds.
		if (Engine.GetGameObjectsState().GetState (FLAG_STATE_ID.S23_VOLCANO_HEART_FROZEN)) {
			CraterFrozen();
		} else {
			// Until the creature has spoken about the volcano heart, a tap only describes the
			// crater.
			if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S28_CREATURE_SPOKE_ABOUT_VOLCANO_HEART)){
				Engine.SetTouchEnabled(false);
				Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S27_LAVA_JUMP_ACTION);
				Engine.OpenMultipleActionsPanel(craterJumpMultipleActionsData);
			} else{
				Crater();
			}
		}
	}

	/// ----------------------------------------------
	/// <summary> When the crater is frozen. </summary>
	/// ----------------------------------------------
	void CraterFrozen(){
		Engine.GetDialogBallon().Pop("D27_CRATER_FROZEN");
	}

	/// ----------------------------------------------
	/// <summary> Behaviour when the player decides to examine the crater. </summary>
	/// ----------------------------------------------
	void Crater(){
		Engine.GetDialogBallon().Pop("D27_CRATER");
	}

	/// ----------------------------------------------
	/// <summary> What happens when the player decides to jump in the crater. </summary>
	/// -----------------------------------------------------------------
	void CraterJump(){
		StartCoroutine( JumpInCrater() );
	}

	/// ----------------------------------------------
	/// <summary> When the player jumps in the crater. </summary>
	/// ----------------------------------------------
	public IEnumerator JumpInCrater (){
		Engine.SetTouchEnabled(false);
		
		// Run animated GUI
		Engine.GetCameraManager().CinematicMaskOpen( CinematicParam.FastForwardDisabled );
		
		// Fade out
		yield return new WaitForSeconds(Engine.GetCameraManager().FadeInBlack());
		
		// Cinematic position
		yield return StartCoroutine(Engine.GetCameraManager().Locate(cccJump.cameraLocations[0].location));
		
		// Move character to a path
		float waitForDuration = Engine.GetCharacterMotor().Move(pathToJump);
		
		// Two end-of-frame waits come between starting the walk and starting the camera animation
		// and fade-in.
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		
		// Run cinematic
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccJump);
		
		// Fade In
		Engine.GetCameraManager().FadeOutBlack();			

		// Wait for the character to arrive
		yield return new WaitForSeconds(waitForDuration);
		
		// Each line is popped with false and hidden by hand after a fixed wait: 4 s for the first,
		// a 1 s gap, then 3 s for the second, so the rim pause lasts 8 s before the jump path
		// starts.
		Engine.GetDialogBallon().Pop("D27_JUMP_1", false);	

		yield return new WaitForSeconds( 4f );

		Engine.GetDialogBallon().Hide();

		yield return new WaitForSeconds( 1f );

		Engine.GetDialogBallon().Pop("D27_JUMP_2", false);	

		yield return new WaitForSeconds( 3f );

		Engine.GetDialogBallon().Hide();
		
		// move escena  
		yield return new WaitForSeconds(Engine.GetCharacterMotor().Move(pathJump));
		
		// The character is attached to jumpParent's transform before that object's animation
		// plays, so the animation moves the character with it.
		Engine.GetCharacterMotor().ParentingEnable( jumpParent.transform );

		// play sound fx
		volcanoJumpAudioSource.PlayOneShot(fallAudioClip,1f);

		AnimationManager.PlayAnimation(jumpParent, jumpParentAnimationClip.name);
		yield return new WaitForSeconds(1f);

		// The teleport clip replaces the source's clip and starts 0.5 s later, about 1.5 s after
		// the fall sound. The lava transition layer gets a delay of 2 before it plays, and the 4 s
		// wait lets these effects run.
		volcanoJumpAudioSource.clip = teleportationAudioClip;
		volcanoJumpAudioSource.volume = 1.0f;
		volcanoJumpAudioSource.PlayDelayed (0.5f);
		teleportationPS.Play();
		lavaTransitionSoundFX.delay = 2;
		lavaTransitionSoundFX.Play ();
		yield return new WaitForSeconds(4f);

		// The achievement is reported, then one frame passes before the scene change.
		WELVEREX_AchievementManager.ReportAchievementProgress( ACHIEVEMENT_ID.TRUST );
		yield return null;

		Engine.GetSceneManager().ChangeScene(SCENE.VOLCANO_HEART, LOCATION.DEFAULT_LOCATION, true);
	}
}
