/*
 * Drives one of six organ levers, grouped as a left and a right bank of three, and each lever
 * toggles a down flag in the shared game object state. Only one lever per bank may be down:
 * pulling a lever while another in its bank is down plays the stuck animation instead. Pulling
 * down plays the lever, lowers the secondary cylinder, swaps it for the main cylinder and asks the
 * organ music to start. Raising stops the music, reverses those steps and then clears the flag.
 * Start clears all six flags, so no lever is down on scene entry.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S15-Cave/S15OrganLeverBehaviour")]
[RequireComponent(typeof(InteractiveObject))]
public class S15OrganLeverBehaviour : InteractiveObjectBehaviour
{

	#region Private Vars

	/// <summary>
	/// L and R name the bank, and the digit picks the lever; it matches the melody index used by
	/// the organ music, so L1 plays melodyL[0].
	/// </summary>
	public enum ORGAN_LEVER
	{
		L1,
		L2,
		L3,
		R1,
		R2,
		R3
	}
	/// <summary>
	/// Set on each instance to choose which flag this lever toggles and which bank members block
	/// it.
	/// </summary>
	public ORGAN_LEVER organLever;


	// Cylinder orque
	public GameObject musicCylinder;

	// Main cylinder
	public GameObject musicCylinderMain;

	// The get the melody clips
	public S15OrganMusicBehaviour organMusicBehaviour;

	// Lever audio source
	public AudioSource leverAudioSource;
	public AudioSource leverBlockedAudioSource;

	public AudioSource pneumaticUpAudioSource;
	public AudioSource pneumaticDownAudioSource;

	// Animation
	private const string leverDownAnimation = "organ-lever-pull";
	private const string leverStuckAnimation = "organ-lever-stuck";
	private const string musicCylinderAnimation = "organ-music-cylinder-down";
	// duartion
	private const float musicCylinderDelay = 0.1f;

	// Do once the interaction
	private bool behaveIsDone = true;

	#endregion
	#region Start
	/// <summary>
	/// This runs on every lever instance, so the six flags are cleared once per lever.
	/// </summary>
	void Start()
	{
		Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S15_LEVER_L1_DOWN);
		Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S15_LEVER_L2_DOWN);
		Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S15_LEVER_L3_DOWN);
		Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S15_LEVER_R1_DOWN);
		Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S15_LEVER_R2_DOWN);
		Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S15_LEVER_R3_DOWN);

	}
	#endregion

	#region Public
	public override void Behave()
	{
		// Touch is not disabled here. Only this lever's own guard blocks repeats, so other levers
		// can run at the same time.
		if (behaveIsDone == true)
		{
			behaveIsDone = false;
			StartCoroutine(SequentialBehave());
		}
	}
	#endregion

	#region Implementation

	// Lever Stuck
	private IEnumerator LeverStuck()
	{
		// The pitch is randomized between 1.0 and 1.02 so repeated sounds vary slightly.
		leverBlockedAudioSource.pitch = UnityEngine.Random.Range(1.0f, 1.02f);
		leverBlockedAudioSource.Play();
		AnimationManager.PlayAnimation(gameObject, leverStuckAnimation);
		yield return new WaitForSeconds(gameObject.GetComponent<Animation>()[leverStuckAnimation].length);
	}

	// Lever MAIN action
	private IEnumerator LeverAction(FLAG_STATE_ID _state)
	{

		// Lever Up if is down
		if (Engine.GetGameObjectsState().GetState(_state) == true)
		{
			// On the raise path the flag stays set until the whole sequence ends, so the bank's
			// other levers stay blocked while this one rises.
			leverAudioSource.pitch = UnityEngine.Random.Range(1.0f, 1.02f);
			leverAudioSource.Play();
			AnimationManager.PlayAnimation(gameObject, leverDownAnimation, true); // True for reversed animation
			yield return new WaitForSeconds(gameObject.GetComponent<Animation>()[leverDownAnimation].length);

			// Stop music, cut the powa
			organMusicBehaviour.StopMusic();

			// Cilinder UP
			pneumaticUpAudioSource.Play();
			// The reversed clip lifts the main cylinder before it is hidden.
			AnimationManager.PlayAnimation(musicCylinderMain, musicCylinderAnimation, true); // True for reversed animation
			yield return new WaitForSeconds(musicCylinderMain.GetComponent<Animation>()[musicCylinderAnimation].length);
			// Hide main cylinder
			musicCylinderMain.GetComponent<MeshRenderer>().enabled = false;

			yield return new WaitForSeconds(musicCylinderDelay);
			// Show orque cylinder
			musicCylinder.GetComponent<MeshRenderer>().enabled = true;

			// Cilinder orque UP
			AnimationManager.PlayAnimation(musicCylinder, musicCylinderAnimation, true); // True for reversed animation
			yield return new WaitForSeconds(musicCylinder.GetComponent<Animation>()[musicCylinderAnimation].length);

			// The flag is cleared only after both cylinders are up. The button reads these flags
			// to choose a score.
			Engine.GetGameObjectsState().UnsetState(_state);

		}
		// Lever Down
		else
		{
			leverAudioSource.pitch = UnityEngine.Random.Range(1.0f, 1.02f);
			// On the down path the flag is set before any animation, so the other levers in the
			// bank are blocked at once.
			Engine.GetGameObjectsState().SetState(_state);
			leverAudioSource.Play();
			AnimationManager.PlayAnimation(gameObject, leverDownAnimation);
			yield return new WaitForSeconds(gameObject.GetComponent<Animation>()[leverDownAnimation].length);

			// valvula / pneumatica down
			pneumaticDownAudioSource.Play();
			// Cilinder Orque DOWN
			AnimationManager.PlayAnimation(musicCylinder, musicCylinderAnimation);
			yield return new WaitForSeconds(musicCylinder.GetComponent<Animation>()[musicCylinderAnimation].length);

			// Hide orque
			musicCylinder.GetComponent<MeshRenderer>().enabled = false;

			yield return new WaitForSeconds(musicCylinderDelay);
			musicCylinderMain.GetComponent<MeshRenderer>().enabled = true;
			// Cilinder Main DOWN			
			AnimationManager.PlayAnimation(musicCylinderMain, musicCylinderAnimation);
			// The wait adds musicCylinderDelay, so a 1 s clip gives 1.1 s before the music check.
			yield return new WaitForSeconds(musicCylinderMain.GetComponent<Animation>()[musicCylinderAnimation].length + musicCylinderDelay);

			// Check stats the notes can start sounding
			organMusicBehaviour.Behave();

		}

	}

	// Coroutine
	private IEnumerator SequentialBehave()
	{
		// Each lever is blocked only by the other two levers in its own bank, never by the
		// opposite bank.
		if (organLever == ORGAN_LEVER.L1)
		{
			if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S15_LEVER_L2_DOWN) || Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S15_LEVER_L3_DOWN))
			{
				yield return StartCoroutine(LeverStuck());
			}
			else
			{
				yield return StartCoroutine(LeverAction(FLAG_STATE_ID.S15_LEVER_L1_DOWN));
			}
		}
		else if (organLever == ORGAN_LEVER.L2)
		{
			if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S15_LEVER_L1_DOWN) || Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S15_LEVER_L3_DOWN))
			{
				yield return StartCoroutine(LeverStuck());
			}
			else
			{
				yield return StartCoroutine(LeverAction(FLAG_STATE_ID.S15_LEVER_L2_DOWN));
			}
		}
		else if (organLever == ORGAN_LEVER.L3)
		{
			if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S15_LEVER_L1_DOWN) || Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S15_LEVER_L2_DOWN))
			{
				yield return StartCoroutine(LeverStuck());
			}
			else
			{
				yield return StartCoroutine(LeverAction(FLAG_STATE_ID.S15_LEVER_L3_DOWN));
			}
		}
		else if (organLever == ORGAN_LEVER.R1)
		{
			if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S15_LEVER_R2_DOWN) || Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S15_LEVER_R3_DOWN))
			{
				yield return StartCoroutine(LeverStuck());
			}
			else
			{
				yield return StartCoroutine(LeverAction(FLAG_STATE_ID.S15_LEVER_R1_DOWN));
			}
		}
		else if (organLever == ORGAN_LEVER.R2)
		{
			if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S15_LEVER_R1_DOWN) || Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S15_LEVER_R3_DOWN))
			{
				yield return StartCoroutine(LeverStuck());
			}
			else
			{
				yield return StartCoroutine(LeverAction(FLAG_STATE_ID.S15_LEVER_R2_DOWN));
			}
		}
		else if (organLever == ORGAN_LEVER.R3)
		{
			if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S15_LEVER_R1_DOWN) || Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S15_LEVER_R2_DOWN))
			{
				yield return StartCoroutine(LeverStuck());
			}
			else
			{
				yield return StartCoroutine(LeverAction(FLAG_STATE_ID.S15_LEVER_R3_DOWN));
			}
		}

		// The guard clears one frame after the action finishes.
		yield return null;
		behaveIsDone = true;
	}

	#endregion
}
