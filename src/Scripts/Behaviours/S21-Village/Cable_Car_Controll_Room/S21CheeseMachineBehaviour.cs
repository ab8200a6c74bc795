using UnityEngine;
using System.Collections;

/// <summary>
/// MonoBehaviour for the cheese machine of the
/// cable car control room.
/// </summary>
[AddComponentMenu ("Behaviours/S21-Village/Cable Car Controll Room/S21CheeseMachineBehaviour")]
public class S21CheeseMachineBehaviour : InteractiveObjectBehaviour
{
	#region Inspector

	/// <summary>
	/// The cheese behaviour.
	/// </summary>
	public S21CheeseBehaviour cheeseBehaviour;

	/// <summary>
	/// The milk reservoir behaviour.
	/// </summary>
	public S21MilkReservoirBehaviour milkReservoirBehaviour;

	/// <summary>
	/// The wheel behaviour.
	/// </summary>
	public S21WheelBehaviour wheelBehaviour;

	/// <summary>
	/// The cable car behaviour.
	/// </summary>
	public S21CableCarBehaviour cableCarBehaviour;

	/// <summary>
	/// The CCC to control room.
	/// </summary>
	public CinematicCameraController cccControlRoomIn;
	
	/// <summary>
	/// The CCC produce cheese.
	/// </summary>
	public CinematicCameraController cccProduceCheese;

	/// <summary>
	/// The CCC hamster going to mountain valley with cable car.
	/// </summary>
	public CinematicCameraController cccHamsterMovingCableCar;

	/// <summary>
	/// The smoke particle system.
	/// </summary>
	public ParticleSystem smokePS;

	/// <summary>
	/// The machine audio source.
	/// </summary>
	public AudioSource machineAudioSource;

	/// <summary>
	/// The machine only audio clip.
	/// </summary>
	public AudioClip machineOnlyAudioClip;

	/// <summary>
	/// The machine with cheese audio clip.
	/// </summary>
	public AudioClip machineWithCheeseAudioClip;

	/// <summary>
	/// The collider enable behaviour.
	/// </summary>
	public ColliderEnableBehaviour colliderEnableBehaviour;

	#endregion

	/// <summary>
	/// Behave this instance.
	/// </summary>
	public override void Behave()
	{
		if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S21_CHEESE_MACHINE_USED) == true)
		{
			Engine.GetDialogBallon().Pop("D21_CHEESE_MACHINE_EXAMINE_KNOWN");
		}
		else
		{
			Engine.GetDialogBallon().Pop("D21_CHEESE_MACHINE_EXAMINE_UNKNOWN");
		}
	}

	public IEnumerator StartMachineProduceCheeseAndRotateWeel()
	{
		Engine.SetTouchEnabled(false);

		Engine.GetCameraManager().CinematicMaskOpen();
		
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccControlRoomIn);

		machineAudioSource.clip = machineWithCheeseAudioClip;
		machineAudioSource.PlayDelayed(1.3f);

		smokePS.Play();

		yield return new WaitForSeconds(cccControlRoomIn.duration);

		Engine.GetCameraManager().StartCinematicCameraAnimation(cccProduceCheese);

		StartCoroutine(milkReservoirBehaviour.EmptyReservoir(2));

		yield return new WaitForSeconds(2);

		yield return StartCoroutine(cheeseBehaviour.ProduceCheese());

		StartCoroutine(cableCarBehaviour.GoToMountainValleyFirstTime(cccProduceCheese.duration - 3));

		yield return new WaitForSeconds(cccProduceCheese.duration - 3);

		smokePS.Stop();

		wheelBehaviour.RotateWheel();

		Engine.GetCameraManager().StartCinematicCameraAnimation(cccHamsterMovingCableCar);

		yield return new WaitForSeconds(cccHamsterMovingCableCar.duration);

		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S21_CABLE_CAR_USED);
	}

	public IEnumerator StartMachineAndProduceNothing()
	{
		Engine.SetTouchEnabled(false);
		
		Engine.GetCameraManager().CinematicMaskOpen();
		
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccControlRoomIn);
		
		machineAudioSource.clip = machineOnlyAudioClip;
		machineAudioSource.PlayDelayed(1.3f);
		
		smokePS.Play();
		
		yield return new WaitForSeconds(cccControlRoomIn.duration);
		
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccProduceCheese);

		yield return new WaitForSeconds(cccProduceCheese.duration);

		smokePS.Stop();

		Engine.GetDialogBallon().PopGenericExamine("D21_CABLE_CAR_NOT_WORKING");

		colliderEnableBehaviour.Behave();

		Engine.SetTouchEnabled(true);

		Engine.GetCameraManager().CinematicMaskClose();
	}

	public IEnumerator ProduceCheese()
	{
		Engine.SetTouchEnabled(false);
		
		Engine.GetCameraManager().CinematicMaskOpen();
		
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccControlRoomIn);
		
		machineAudioSource.clip = machineWithCheeseAudioClip;
		machineAudioSource.PlayDelayed(1.3f);
		
		smokePS.Play();
		
		yield return new WaitForSeconds(cccControlRoomIn.duration);
		
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccProduceCheese);

		StartCoroutine(milkReservoirBehaviour.EmptyReservoir(2));
		
		yield return new WaitForSeconds(2);
		
		yield return StartCoroutine(cheeseBehaviour.ProduceCheese());

		yield return new WaitForSeconds(cccProduceCheese.duration - 3);
		
		smokePS.Stop();

		colliderEnableBehaviour.Behave();

		WELVEREX_AchievementManager.ReportAchievementProgress(ACHIEVEMENT_ID.CHEESE_MAKING);

		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S21_CHEESE_MACHINE_USED);

		IOManager.SaveGame();

		Engine.SetTouchEnabled(true);
		
		Engine.GetCameraManager().CinematicMaskClose();
	}
}
