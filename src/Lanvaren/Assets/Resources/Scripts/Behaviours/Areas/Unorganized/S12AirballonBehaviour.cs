/*
 * Drives the air balloon. Start adds a LerpAnimation and moves the balloon to the cliff location
 * once the bush-ate flag is set. Update copies the lerp's value into the propeller speed while the
 * lerp runs. Behave plays the basket cinematic, and its dialogue depends on whether birdy was
 * already examined. FlyToCliff plays the flight clip while PropellerSpeed drives the propeller.
 */
using UnityEngine;
using System.Collections;

public class S12AirballonBehaviour : InteractiveObjectBehaviour
{
	public BirdyMotor birdyMotor;
	public GameObject colliders;
	public Transform bushDialogPivot;
	public CinematicCameraController cccBasket;
	public S12MagnetBehaviour magnetBehaviour;

	public Transform airballoonIntroLocation;
	public Transform airballoonCliffLocation;

	public AnimationClip airballoonFlyToClifAnimClip;

	public AutoRotate propellerAutoRotate;
	private LerpAnimation propellerSpeedLerpAnim;

	/// <summary>
	/// Shared by Behave and FlyToCliff. It is false while the cinematic or the flight runs, so
	/// touching the basket does nothing then.
	/// </summary>
	private bool behaveIsDone = true;

	// ========================================================================== //

	private void Start ()
	{
		propellerSpeedLerpAnim = gameObject.AddComponent<LerpAnimation>();

		if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_BUSH_ATE) == false)
		{
		}
		else
		{
			SetLocation(airballoonCliffLocation);
		}
	}



	public override void Behave ()
	{
		if (behaveIsDone)
		{
			behaveIsDone = false;

			Engine.SetTouchEnabled(false);
			StartCoroutine(ExamineBasket());
		}
	}

	private IEnumerator ExamineBasket ()
	{
		Engine.GetCameraManager().CinematicMaskOpen();
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccBasket);

		// Birdy starts freaking out one second into the cinematic, and the dialogue begins 6.5
		// seconds after that.
		yield return new WaitForSeconds(1);

		StartCoroutine(birdyMotor.FreakingOut());

		yield return new WaitForSeconds(5);
		yield return new WaitForSeconds(1.5f);

		// Later visits show a short exchange that depends on whether the flute was given to the
		// bush. The first visit runs the full dialogue below.
		if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_EXAMINE_BIRDY))
		{
			if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_FLUTE_GIVEN_TO_BUSH) == false)
			{
				Engine.GetDialogBallon().Pop("D12_BIRD_BUSH_NO_FLUTE", bushDialogPivot);
			}
			else
			{
				Engine.GetDialogBallon().Pop("D12_BIRD_BUSH_NO_SCORE", bushDialogPivot);
			}

			yield return new WaitForSeconds(5);

			Engine.GetDialogBallon().Pop("D12_BIRD_BUSH_12", bushDialogPivot);
			yield return new WaitForSeconds(3.9f);

			Engine.GetDialogBallon().Hide();
		}
		else
		{
			// Waits for the magnet throw to finish before the first line.
			yield return StartCoroutine(magnetBehaviour.Throw());

			Engine.GetDialogBallon().Pop("D12_BIRD_MI_0");
			yield return new WaitForSeconds(2.4f);

			Engine.GetDialogBallon().Pop("D12_BIRD_MI_0_1");
			yield return new WaitForSeconds(4);

			Engine.GetDialogBallon().Pop("D12_BIRD_BUSH_2", bushDialogPivot);
			yield return new WaitForSeconds(4);

			Engine.GetDialogBallon().Pop("D12_BIRD_MI_3");
			yield return new WaitForSeconds(4.8f);

			Engine.GetDialogBallon().Pop("D12_BIRD_BUSH_5", bushDialogPivot);
			yield return new WaitForSeconds(2.3f);

			Engine.GetDialogBallon().Hide();
			yield return new WaitForSeconds(1);

			Engine.GetDialogBallon().Pop("D12_BIRD_BUSH_6", bushDialogPivot);
			yield return new WaitForSeconds(3.9f);

			Engine.GetDialogBallon().Pop("D12_BIRD_BUSH_7", bushDialogPivot);
			yield return new WaitForSeconds(4.6f);

			Engine.GetDialogBallon().Pop("D12_BIRD_BUSH_8", bushDialogPivot);
			yield return new WaitForSeconds(6.5f);

			Engine.GetDialogBallon().Pop("D12_BIRD_MI_9");
			yield return new WaitForSeconds(2.3f);

			Engine.GetDialogBallon().Pop("D12_BIRD_BUSH_10", bushDialogPivot);
			yield return new WaitForSeconds(3);

			Engine.GetDialogBallon().Pop("D12_BIRD_BUSH_11", bushDialogPivot);
			yield return new WaitForSeconds(4.3f);

			Engine.GetDialogBallon().Pop("D12_BIRD_BUSH_12", bushDialogPivot);
			yield return new WaitForSeconds(3.9f);

			Engine.GetDialogBallon().Hide();

			// The flag, the new task and the save are written only after the full dialogue ends,
			// so leaving before the end replays it next time.
			Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S12_EXAMINE_BIRDY);

			Engine.GetTaskManager().AddTask(TASK.LEVEL2_TALK_TO_BIRDY);

			IOManager.SaveGame();
		}

		Engine.SetTouchEnabled(true);

		behaveIsDone = true;

		Engine.GetCameraManager().CinematicMaskClose();
	}
	
	public void SetLocation (Transform _location)
	{
		transform.position = _location.position;
		transform.rotation = _location.rotation;
		// A placed balloon idles its propeller at speed 10.
		propellerAutoRotate.speed = 10;
		propellerAutoRotate.StartRotating();
	}

	public void FlyToCliff ()
	{
		// Blocks Behave during the flight. FlyToCliffIEnumerator sets it back once the clip ends.
		behaveIsDone = false;
		StartCoroutine(FlyToCliffIEnumerator());
	}
	
	private IEnumerator FlyToCliffIEnumerator ()
	{
		// The colliders object stays inactive for the clip's whole length.
		colliders.SetActive(false);

		AnimationManager.PlayAnimation(gameObject, airballoonFlyToClifAnimClip.name);
		StartCoroutine(PropellerSpeed());

		yield return new WaitForSeconds(airballoonFlyToClifAnimClip.length);

		colliders.SetActive(true);

		behaveIsDone = true;
	}
	
	private IEnumerator PropellerSpeed ()
	{
		// Spins at 300 for ten seconds, then hands the speed to the lerp component.
		propellerAutoRotate.speed = 300;
		propellerAutoRotate.StartRotating();
		yield return new WaitForSeconds(10);

		propellerSpeedLerpAnim.SmoothStep(300, -300, 20);
		yield return new WaitForSeconds(20);
		propellerSpeedLerpAnim.SmoothStep(10, 15);
	}
	
	private void Update ()
	{
		// Copies the value only while the lerp runs, so speeds set directly in SetLocation or
		// PropellerSpeed stay in force otherwise.
		if (propellerSpeedLerpAnim.isAnimate)
		{
			propellerAutoRotate.speed = propellerSpeedLerpAnim.currentValue;
		}
	}
}
