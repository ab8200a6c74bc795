/*
 * Toggles a saved unlock flag for one of two elevator brakes and plays its unlock animation and
 * sound to match. Start maps the inspector choice to a flag and, if that flag is already set,
 * jumps the animation to its end frame. Behave starts the toggle coroutine only on LEVEL_2 and
 * only when no earlier run is still going; otherwise it pops a dialog line. The coroutine sets or
 * unsets the flag, saves the game, and then clears the busy guard that Behave checks.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S12-Cliff/S12ElevatorBreakBehaviour")]
[RequireComponent(typeof(InteractiveObject))]
public class S12ElevatorBreakBehaviour : InteractiveObjectBehaviour
{
	public enum ELEVATOR_BREAK
	{
		break_1 = 1,
		break_2 = 2,
	}

	public ELEVATOR_BREAK elevatorBreak;
	public AudioSource elevatorBreakAudioSource;
	private FLAG_STATE_ID flagStateID;
	private bool behaveIsDone = true;

	private void Start ()
	{
		// An enum value outside break_1 and break_2 leaves flagStateID at its default value.
		switch (elevatorBreak)
		{
			case ELEVATOR_BREAK.break_1:
				flagStateID = FLAG_STATE_ID.S12_ELEVATOR_BREAK_1_UNLOCKED;
				break;

			case ELEVATOR_BREAK.break_2:
				flagStateID = FLAG_STATE_ID.S12_ELEVATOR_BREAK_2_UNLOCKED;
				break;
		}

		if (Engine.GetGameObjectsState().GetState(flagStateID))
		{
			AnimationManager.SetAnimationToEndFrame(gameObject, "elevator-break-unlock");
		}
	}

	public override void Behave ()
	{
		if (LevelManager.CurrentLevel == LEVEL.LEVEL_2 && behaveIsDone)
		{
			behaveIsDone = false;
			StartCoroutine(SequentialBehave());
		}
		else
		{
			Engine.GetDialogBallon().Pop("D12_ELEVATOR_BODY_2");
			// Outside LEVEL_2 the busy guard is reset, so a return to LEVEL_2 can start a new
			// toggle.
			if (LevelManager.CurrentLevel != LEVEL.LEVEL_2)
				behaveIsDone = true;
		}
	}

	private IEnumerator SequentialBehave ()
	{
		if (Engine.GetGameObjectsState().GetState(flagStateID) == false)
		{
			elevatorBreakAudioSource.pitch = 1;
			elevatorBreakAudioSource.Play();

			AnimationManager.PlayAnimation(gameObject, "elevator-break-unlock", 2);
			// The flag is set only after this wait, which is half the clip length minus 0.1 s (a 2
			// s clip gives 0.9 s).
			yield return new WaitForSeconds(GetComponent<Animation>()["elevator-break-unlock"].length / 2 - 0.1f);

			Engine.GetGameObjectsState().SetState(flagStateID);
		}
		else
		{
			elevatorBreakAudioSource.pitch = 0.9f;
			elevatorBreakAudioSource.Play();

			AnimationManager.PlayAnimation(gameObject, "elevator-break-unlock", true, 2);
			// Unlike the first branch, the flag is cleared before the wait rather than after it.
			Engine.GetGameObjectsState().UnsetState(flagStateID);
			yield return new WaitForSeconds(GetComponent<Animation>()["elevator-break-unlock"].length / 2);
		}

		IOManager.SaveGame();

		behaveIsDone = true;
	}
}
