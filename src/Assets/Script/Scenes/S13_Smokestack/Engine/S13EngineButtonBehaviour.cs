/*
 * Handles the three engine panel buttons, MAIN, UP and DOWN, chosen per instance by engineButton.
 * Each press runs SequentialBehave behind behaveIsDone, so presses during the push animation are
 * ignored. Buttons act only while S13_ENGINE_STOPED is set. MAIN refuses while the engine door
 * flag is set and otherwise asks S13EngineBehaviour to start. UP and DOWN turn the engine index
 * right or left.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu ("Behaviours/S13-Smokestack/Engine Puzzle/S13EngineButtonBehaviour")]
[RequireComponent (typeof(InteractiveObject))]
public class S13EngineButtonBehaviour : InteractiveObjectBehaviour
{
	public enum ENGINE_BUTTON
	{
		MAIN,
		UP,
		DOWN
	}
    #region public_properties
    public ENGINE_BUTTON engineButton;
    public S13EngineIndexBehaviour engineIndexBehaviour;
    public S13EngineBehaviour engineBehaviour;
    public AudioSource buttonAudioSource;
	#endregion

	#region private_properties
	private bool behaveIsDone = true;

	private const string buttonAnimation = "engine-button-push";
	/// <summary>
	/// Playback speed of the push animation. Every wait divides the clip length by it, so a 0.5 s
	/// clip at speed 2 blocks further presses for 0.25 s.
	/// </summary>
	public float buttonAnimationSpeed = 1;
	#endregion

	#region public_methods
	public override void Behave ()
	{
		if (behaveIsDone) {
				behaveIsDone = false;
				StartCoroutine (SequentialBehave ());
		}
	}
	#endregion

	#region private_methods
	private IEnumerator SequentialBehave ()
	{
		if (Engine.GetGameObjectsState ().GetState (FLAG_STATE_ID.S13_ENGINE_STOPED)) {

			if (engineButton == ENGINE_BUTTON.MAIN)
			{
			    if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S13_ENGINE_DOOR_OPENED))
			    {
			        Engine.GetDialogBallon().Pop("D13_ENGINE_DOOR_IS_OPENED");
			    }
			    else
			    {
			        PressButton();
			        // The start, achievement and analytics calls run only while
			        // S13_ENGINE_LIGHT_OFF_6 is clear. With that flag set, the press only
			        // animates.
			        if (!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S13_ENGINE_LIGHT_OFF_6))
			        {
			            engineBehaviour.StartEngine();

                        //Report Achievement
                        WELVEREX_AchievementManager.ReportAchievementProgress(ACHIEVEMENT_ID.RECOVER_ENERGY);

                        WELVEREX_GameAnalytics.SubmitGameProgress(WELVEREX_GameAnalytics.GAME_PROGRESS.Chapter02_05FixEnergy);
                    }

			        // Waits out the push animation at the configured speed before the gate
			        // reopens.
			        yield return new WaitForSeconds(gameObject.GetComponent<Animation>()[buttonAnimation].length / buttonAnimationSpeed);
			    }
			}

			if (engineButton == ENGINE_BUTTON.UP) {
								PressButton ();
								engineIndexBehaviour.TurnRight ();
								yield return new WaitForSeconds (gameObject.GetComponent<Animation> () [buttonAnimation].length / buttonAnimationSpeed);
						}

			if (engineButton == ENGINE_BUTTON.DOWN) {
								PressButton ();
								engineIndexBehaviour.TurnLeft ();
								yield return new WaitForSeconds (gameObject.GetComponent<Animation> () [buttonAnimation].length / buttonAnimationSpeed);
						}

		} else {
			// While the engine runs, every button only shows the working dialog.
			Engine.GetDialogBallon ().Pop ("D13_ENGINE_IS_WORKING");
		}

		behaveIsDone = true;
		yield return null;
	}
	private void PressButton ()
	{
        // A slight random pitch keeps repeated presses from sounding identical.
        buttonAudioSource.pitch = Random.Range(0.99f, 1.01f);
        buttonAudioSource.Play();
		AnimationManager.PlayAnimation (gameObject, buttonAnimation,buttonAnimationSpeed);
	}
	#endregion
}
