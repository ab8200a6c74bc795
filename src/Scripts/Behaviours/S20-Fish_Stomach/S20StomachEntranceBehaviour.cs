using UnityEngine;
using System.Collections;

/// <summary>
/// Interactive behaviour about the main gameplay of S20, this 
/// behaviour transport the player via cinematic down the fish 
/// intestine until the stomach, where he'll be guided to talk 
/// with The Grand Minim.
/// </summary>
[AddComponentMenu ("Behaviours/S20-Fish Stomach/S20StomachEntrance")]
public class S20StomachEntranceBehaviour : InteractiveObjectBehaviour
{
	#region Inspector

	/// <summary>
	/// CCC going from intestine to Grand Minim.
	/// </summary>
	public CinematicCameraController cccDownTheInestine;

	/// <summary>
	/// CCC from Player camera to Grand Brisatec.
	/// </summary>
	public CinematicCameraController cccLookAtGrandBrisatec;

	/// <summary>
	/// Intestine prefab model.
	/// </summary>
	public MeshRenderer [] disableMeshRenderer;

	/// <summary>
	/// Stomach prefab model.
	/// </summary>
	public MeshRenderer [] enableMeshRenderer;

	/// <summary>
	/// Player default transform in S20. 
	/// </summary>
	public Transform playerDefualtTransform;

	/// <summary>
	/// Fish Skin GameObject.
	/// </summary>
	public GameObject fishSkin;

	/// <summary>
	/// Fish Animation clip.
	/// </summary>
	public AnimationClip fishSkinFadeAnimationClip;

	/// <summary>
	/// Fish Stomach camera.
	/// </summary>
	public Camera fishStomachCamera;

	/// <summary>
	/// Camera intro animation clip.
	/// </summary>
	public AnimationClip cameraIntroAnimationClip;

	/// <summary>
	/// S20 Conversation between Mii and Old Minim.
	/// </summary>
	public S20Conversation conversation;

	#endregion

	#region Fields

	/// <summary>
	/// Property for Behave execution
	/// </summary>
	bool behaveIsDone = true;

	#endregion

	#region UnityCycle

	/// <summary>
	/// Start and checking of the behaviour
	/// </summary>
	void Start ()
	{
		if (Engine.GetGameObjectsState ().GetState (FLAG_STATE_ID.S20_INTRO_DONE))
		{
		}
	}

	#endregion

	#region Interactive
	/// <summary>
	/// Behaviour method
	/// </summary>
	public override void Behave ()
	{
		if (behaveIsDone == true)
		{
			behaveIsDone = false;
			Engine.SetTouchEnabled (false);
	
			// Transport to Stomach
			StartCoroutine(DownToStomach());
		}
	}
	
	#endregion

	#region Cinematic

	/// <summary>
	/// Takes the Mii from the fish intestine to the fish stomach
	/// where the Old Minim is, then starts the conversation.
	/// </summary>
	IEnumerator DownToStomach ()
	{
		Engine.GetCameraManager().CinematicMaskOpen();
		
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccDownTheInestine);

		yield return new WaitForSeconds(Engine.GetCameraManager().GetCinematicControllerTotalDuration() - 1);
		
		// Fade in
		yield return new WaitForSeconds(Engine.GetCameraManager().FadeInBlack());

		// Change the 3d models
		foreach(MeshRenderer meshRenderer in disableMeshRenderer)
			meshRenderer.enabled = false;
		
		foreach(MeshRenderer meshRenderer in enableMeshRenderer)
			meshRenderer.enabled = true;
		
		// Locate the Camera to the cccLookAtGrandBrisatec location
		yield return StartCoroutine(Engine.GetCameraManager().Locate(cccLookAtGrandBrisatec.cameraLocations[0].location));

		// Locate the Mii
		Engine.GetCharacterMotor().Locate(playerDefualtTransform);
		
		// Fade Out
		Engine.GetCameraManager().FadeOutBlack();

		// Start cinematic again
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccLookAtGrandBrisatec);

		// Fade the skin around the 10th second of cinematic
		yield return new WaitForSeconds(10);

		// Fade Skin To Show Inside of Fish
		AnimationManager.PlayAnimation(fishSkin, fishSkinFadeAnimationClip.name);
		
		yield return new WaitForSeconds(Engine.GetCameraManager().GetCinematicControllerTotalDuration() - 10);

		// Fade in
		yield return new WaitForSeconds(Engine.GetCameraManager().FadeInBlack());
	
		// Switch to stomach camera
		Engine.GetPlayerCamera().enabled = false;
		fishStomachCamera.enabled = true;

		yield return new WaitForSeconds(0.5f);

		// Guide to conversation
		AnimationManager.PlayAnimation(fishStomachCamera.gameObject, cameraIntroAnimationClip.name);
		
		// Fade Out
		Engine.GetCameraManager().FadeOutBlack();

		yield return new WaitForSeconds(5.5f);

		// Show skin again
		AnimationManager.PlayAnimation(fishSkin, fishSkinFadeAnimationClip.name, true);

		yield return new WaitForSeconds(cameraIntroAnimationClip.length - 5.5f);

		Engine.GetCameraManager().CinematicMaskClose();

		conversation.StartConversation();
	}

	#endregion
}
