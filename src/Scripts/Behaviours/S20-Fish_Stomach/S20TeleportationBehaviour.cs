using UnityEngine;
using System.Collections;

/// <summary>
/// MonoBehaviour handles the teleportation out of the fish. 
/// When the conversation ends the Mii is teleported
/// to the village.
/// </summary>
[AddComponentMenu ("Behaviours/S20-Fish Stomach/S20TeleportationBehaviour")]
public class S20TeleportationBehaviour : MonoBehaviour 
{
	#region Inspector

	/// <summary>
	/// The Mii's capsule transform.
	/// </summary>
	public Transform miiCapsuleLocation;

	/// <summary>
	/// The Mii hide capsule transform.
	/// (Low speed to reach this point)
	/// </summary>
	public Transform miiHideLocation;

	/// <summary>
	/// The Mii's capsule transform (relative position
	/// in ReferenceLocation prefab).
	/// </summary>
	public Transform capsuleTransform;

	/// <summary>
	/// The cutscene camera of the Mii capsule 
	/// teleportation.
	/// </summary>
	public S20CameraAnimationFunctions cameraBehaviour;

	/// <summary>
	/// The time for the Mii to reach the 
	/// maximum speed.
	/// </summary>
	public float accelerationDuration = 10f;

	#endregion

	#region Fields

	/// <summary>
	/// Bool to rotate the capsule and make
	/// it accelerates/decelerates.
	/// </summary>
	bool rotate;

	/// <summary>
	/// Bool to declare which action it is
	/// going to perform "rotate" (increase or decrease
	/// the rotate speed)
	/// </summary>
	bool fadeIn;

	/// <summary>
	/// Rotate timer.
	/// </summary>
	float rotateTimer;

	/// <summary>
	/// Angle to increase the rotate speed.
	/// </summary>
	float rotateAnglePerSeconds;

	#endregion

	#region S20Teleportation

	/// <summary>
	/// Coroutine for make the proccess performing
	/// the teleportation in Fading steps.
	/// </summary>
	public IEnumerator Teleportate()
	{
		Engine.SetTouchEnabled(false);
		
		Engine.GetCameraManager().CinematicMaskOpen();
		yield return new WaitForSeconds(Engine.GetCameraManager().FadeInBlack());
		
		// Cinematic camera
		cameraBehaviour.GoToTeleportationLocation();

		// Locate Mii
		Engine.GetCharacterMotor().Locate(miiCapsuleLocation);
		Engine.GetCharacterMotor().ParentingEnable(miiCapsuleLocation, true);

		yield return new WaitForSeconds(0.3f);
		
		yield return new WaitForSeconds(Engine.GetCameraManager().FadeOutBlack());
		
		yield return new WaitForSeconds(0.5f);
		
		StartRotate();
		
		yield return new WaitForSeconds(accelerationDuration);
		
		yield return new WaitForSeconds(0.15f);
		
		Engine.GetCharacterMotor().ParentingDisable();
		Engine.GetCharacterMotor().Locate(miiHideLocation);
		
		yield return new WaitForSeconds(0.15f);
		
		WELVEREX_MusicManager.StopAllMusic(8);
		
		StopRotate();
		
		yield return new WaitForSeconds(accelerationDuration);

		yield return new WaitForSeconds(1f);

		Engine.GetSceneManager().ChangeScene(SCENE.VILLAGE, LOCATION.DEFAULT_LOCATION, true);
	}

	/// <summary>
	/// Starts the capsule rotation, accelerating it.
	/// </summary>
	public void StartRotate()
	{
		rotateTimer = 0;
		rotate = true;
		fadeIn = true;
	}

	/// <summary>
	/// Stops the capsule rotation, decelerating it.
	/// </summary>
	public void StopRotate()
	{
		rotateTimer = 0;
		fadeIn = false;
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () 
	{
		if(rotate)
		{
			rotateTimer += Time.deltaTime;

			if(fadeIn)
				rotateAnglePerSeconds = Mathf.SmoothStep(0, 1080, rotateTimer / accelerationDuration);
			else
				rotateAnglePerSeconds = Mathf.SmoothStep(1080, 0, rotateTimer / accelerationDuration);

			capsuleTransform.Rotate (Vector3.up, rotateAnglePerSeconds * Time.deltaTime);
	
			if(rotateTimer > accelerationDuration && fadeIn == false)
				rotate = false;
		}
	}

	#endregion
}
