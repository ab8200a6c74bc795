/*
 * Moves the character to the organ on touch and switches to the organ view. It then enables the
 * organ's own colliders and disables this trigger's collider. The walk and the path cinematic run
 * only while the organ-position flag is unset. The flag is set first, so a later touch goes
 * straight to the organ camera.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S15-Cave/S15OrganLocationBehaviour")]
[RequireComponent(typeof(InteractiveObject))]
public class S15OrganLocationBehaviour : InteractiveObjectBehaviour
{

	#region Private Vars

	// Cinematic camera
	public CinematicCameraController cccOrgan;
	public CinematicCameraController cccOrganPath;
	// Path
	public CharacterMotionController organPath;
	// Coliders to enable
	public Collider[] colliderToEnable;

	// Do once the interaction
	private bool behaveIsDone = true;

	#endregion

	#region Public
	public override void Behave()
	{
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
		Engine.GetCameraManager().CinematicMaskOpen();

		if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S15_CHARACTER_ORGAN_POSITION) == false)
		{
			Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S15_CHARACTER_ORGAN_POSITION);
			Engine.GetCameraManager().StartCinematicCameraAnimation(cccOrganPath, CINEMTATIC_CAMERA_CONTROLLER_IGNORES.POSITION);
			// Move 
			Engine.GetCharacterMotor().Move(organPath);
			yield return new WaitForSeconds(Engine.GetCameraManager().GetCinematicControllerTotalDuration());
		}
		// Change camera to organ
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccOrgan);


		yield return new WaitForSeconds(Engine.GetCameraManager().GetCinematicControllerTotalDuration());
		foreach (Collider collider in colliderToEnable)
		{
			collider.enabled = true;
		}
		// Disabling this collider stops further touches on the location while the organ parts stay
		// active.
		GetComponent<Collider>().enabled = false;
		Engine.SetTouchEnabled(true);
		behaveIsDone = true;

		Engine.GetCameraManager().CinematicMaskClose();
	}
	#endregion
}
