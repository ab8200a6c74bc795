/*
 * Prints one of three music scores from the organ when its button is pressed with the right lever
 * pair down, and adds that score to the inventory once. SequentialBehave reads the lever flags set
 * by the organ levers. L3 with R3 gives trust, L1 with R2 gives playtime, and L2 with R1 gives
 * sadness; any other pairing only pushes the button. If the score was already taken, a dialog line
 * pops instead. PrintAndTakeScore shows the matching mesh during the print cinematic, hides and
 * rewinds it, then adds the item, sets the taken flags and saves.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S15-Cave/S15OrganButtonBehaviour")]
[RequireComponent(typeof(InteractiveObject))]
public class S15OrganButtonBehaviour : InteractiveObjectBehaviour
{

	#region Private Vars

	// Text scores pivot
	public GameObject scoresPivot;

	// Score meshes
	public MeshRenderer scoreTrust;
	public MeshRenderer scoreSadness;
	public MeshRenderer scorePlaytime;

	// Cinematic
	public CinematicCameraController cccOrgan;

	//Audio
	public AudioSource buttonAudioSource;
	public AudioSource printAudioSource;

	// Sfx
	public AudioClip scoreAudioClip;

	// Button animations
	private const string pushButtonAnimation = "engine-button-push";

	// Score animation
	private const string scoreAnimation = "organ-score";

	// Duration after score animation ends
	private const float waitAfterScorePrintDuration = 2f;

	// Do once the interaction
	private bool behaveIsDone = true;

	#endregion
	#region Start
	/// <summary>
	/// Scores start hidden and rewound, so the first print plays from the beginning.
	/// </summary>
	void Start()
	{
		scoreTrust.enabled = false;
		scoreSadness.enabled = false;
		scorePlaytime.enabled = false;

		AnimationManager.SetAnimationToFirstFrame(scoresPivot, scoreAnimation);
	}
	#endregion

	#region Public
	public override void Behave()
	{
		// The guard stops a second tap from starting a parallel sequence. SequentialBehave resets
		// it at the end.
		if (behaveIsDone == true)
		{
			Engine.SetTouchEnabled(false);
			behaveIsDone = false;
			StartCoroutine(SequentialBehave());
		}
	}
	#endregion

	#region Implementation
	private IEnumerator SequentialBehave()
	{
		// On case
		// Trust
		if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S15_LEVER_L3_DOWN) && Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S15_LEVER_R3_DOWN))
		{
			// Check flag samé score than previously taken
			if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S15_SCORE_TRUST_TAKEN))
			{
				// When the score was already taken, only the dialog shows and the button is not
				// pushed.
				Engine.GetDialogBallon().Pop("D15_ORGAN_BUTTON_1");
			}
			else
			{
				yield return StartCoroutine(PushButton());
				yield return StartCoroutine(PrintAndTakeScore(FLAG_STATE_ID.S15_SCORE_TRUST_TAKEN, INVENTORY_ITEM.SCORE_TRUST));
				WELVEREX_AchievementManager.ReportAchievementProgress(ACHIEVEMENT_ID.SCORE_OF_TRUST);
			}
		}
		// Playtime
		else if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S15_LEVER_L1_DOWN) && Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S15_LEVER_R2_DOWN))
		{
			// Check flag samé score than previously taken
			if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S15_SCORE_PLAYTIME_TAKEN))
			{
				Engine.GetDialogBallon().Pop("D15_ORGAN_BUTTON_1");
			}
			else
			{
				yield return StartCoroutine(PushButton());
				yield return StartCoroutine(PrintAndTakeScore(FLAG_STATE_ID.S15_SCORE_PLAYTIME_TAKEN, INVENTORY_ITEM.SCORE_PLAYTIME));
				WELVEREX_AchievementManager.ReportAchievementProgress(ACHIEVEMENT_ID.SCORE_OF_PLAYTIME);
			}
		}
		// Sadness
		else if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S15_LEVER_L2_DOWN) && Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S15_LEVER_R1_DOWN))
		{
			// Check flag samé score than previously taken
			if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S15_SCORE_SADNESS_TAKEN))
			{
				Engine.GetDialogBallon().Pop("D15_ORGAN_BUTTON_1");
			}
			else
			{
				yield return StartCoroutine(PushButton());
				yield return StartCoroutine(PrintAndTakeScore(FLAG_STATE_ID.S15_SCORE_SADNESS_TAKEN, INVENTORY_ITEM.SCORE_SADNESS));
				WELVEREX_AchievementManager.ReportAchievementProgress(ACHIEVEMENT_ID.SCORE_OF_SADNESS);
			}
		}
		// Wrong combination
		else
		{
			yield return StartCoroutine(PushButton());
		}

		// This runs on every branch, including the dialog-only ones, so the button can be used
		// again.
		behaveIsDone = true;
		Engine.SetTouchEnabled(true);
		yield return null;
	}

	// Coroutine push
	private IEnumerator PushButton()
	{
		buttonAudioSource.Play();
		AnimationManager.PlayAnimation(gameObject, pushButtonAnimation);
		// The caller continues only after the full push clip has played.
		yield return new WaitForSeconds(GetComponent<Animation>()[pushButtonAnimation].length);
	}

	// Coroutine print & take
	private IEnumerator PrintAndTakeScore(FLAG_STATE_ID scoreState, INVENTORY_ITEM scoreItem)
	{
		Engine.GetCameraManager().CinematicMaskOpen();
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccOrgan, CINEMTATIC_CAMERA_CONTROLLER_IGNORES.POSITION);
		printAudioSource.Play();
		AnimationManager.PlayAnimation(scoresPivot, scoreAnimation);
		// Any item other than trust or playtime selects the sadness mesh.
		MeshRenderer score = scoreItem == INVENTORY_ITEM.SCORE_TRUST ? scoreTrust : scoreItem == INVENTORY_ITEM.SCORE_PLAYTIME ? scorePlaytime : scoreSadness;
		score.enabled = true;
		// Wait score animation to end
		yield return new WaitForSeconds(scoresPivot.GetComponent<Animation>()[scoreAnimation].length);
		// Wait a little then show the take option
		yield return new WaitForSeconds(waitAfterScorePrintDuration);
		// Hiding and rewinding before the item is added leaves the printer ready for the next
		// score.
		score.enabled = false;
		AnimationManager.SetAnimationToFirstFrame(scoresPivot, scoreAnimation);
		if (Engine.GetGameObjectsState().GetState(scoreState) == false)
		{
			float inventortResponse = Engine.GetInventory().AddItem(scoreItem);
			// A negative response skips the sound, the wait and the flags, so the score stays
			// untaken and can be printed again.
			if (inventortResponse >= 0)
			{
				WELVEREX_SoundFxManager.PlaySoundFx(scoreAudioClip);
				// AddItem's non-negative result is used as the time to wait before the taken flags
				// are set.
				yield return new WaitForSeconds(inventortResponse);
				Engine.GetGameObjectsState().SetState (FLAG_STATE_ID.S15_SOME_SCORE_TAKEN);
				Engine.GetGameObjectsState().SetState (scoreState);
			}
		}
		// The game is saved whether or not the item was added.
		IOManager.SaveGame();
		Engine.GetCameraManager().CinematicMaskClose();
	}
	#endregion
}
