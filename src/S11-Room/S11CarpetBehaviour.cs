/*
 * Toggles the carpet between folded and unfolded and stores the state in S11_CARPET_FOLDED. Start
 * restores the pose and colliders from that flag. Each tap plays a camera cinematic and the fold
 * animation forward or with the extra true argument, then flips the flag. After the cinematic ends
 * it applies the two collider lists, saves and re-enables touch. RoomInit and the music box read
 * the same flag to pick their camera.
 */
using System.Collections;
using UnityEngine;

[ AddComponentMenu( "Behaviours/S11-Room/S11CarpetBehaviour" ) ]
[ RequireComponent( typeof( InteractiveObject ) ) ]
public class S11CarpetBehaviour : InteractiveObjectBehaviour
{
	public CinematicCameraController cccCarpetFold;
	public CinematicCameraController ccCarpetUnfold;

	public Collider carpetUnfoldedCollider;
	public Collider carpetFoldedCollider1;
	public Collider carpetFoldedCollider2;

	public GameObject carpetBonesGameObject;

	/// <summary>
	/// Both arrays are applied in the same way after folding and after unfolding, so their contents
	/// must suit both carpet states.
	/// </summary>
	public Collider[] colliderToEnable;
	public Collider[] colliderToDisable;

	public AudioSource carpetFoldAudioSource;
	public AudioSource carpetUnfoldAudioSource;

	private const string carpetFoldAnimation = "carpet-fold";

	private bool behaveIsDone = true;

	private void Start()
	{
		if( !Engine.GetGameObjectsState().GetState( FLAG_STATE_ID.S11_CARPET_FOLDED ) )
		{
			carpetUnfoldedCollider.enabled   = true;
			carpetFoldedCollider1.enabled    = false;
			carpetFoldedCollider2.enabled    = false;
		}
		else
		{
			// Jumping to the fold animation's last frame makes a saved folded carpet appear folded
			// on load without playing the animation.
			AnimationManager.SetAnimationToEndFrame( carpetBonesGameObject, carpetFoldAnimation );

			carpetUnfoldedCollider.enabled   = false;
			carpetFoldedCollider1.enabled    = true;
			carpetFoldedCollider2.enabled    = true;
		}
	}

	public override void Behave()
	{
		if( behaveIsDone && !Engine.GetGameObjectsState().GetState( FLAG_STATE_ID.GAME_INTRO ) )
		{
			Engine.SetTouchEnabled( false );
			behaveIsDone = false;

			StartCoroutine( SequentialBehave() );
		}
	}

	private IEnumerator SequentialBehave()
	{
		Engine.GetCameraManager().CinematicMaskOpen();

		if( !Engine.GetGameObjectsState().GetState( FLAG_STATE_ID.S11_CARPET_FOLDED ) )
		{
			// Colliders are swapped before the animation plays, so the folded shape collides from
			// the moment the tap is handled.
			carpetUnfoldedCollider.enabled   = false;
			carpetFoldedCollider1.enabled    = true;
			carpetFoldedCollider2.enabled    = true;

			Engine.GetCameraManager().StartCinematicCameraAnimation( cccCarpetFold );

			AnimationManager.PlayAnimation( carpetBonesGameObject, carpetFoldAnimation );

			carpetFoldAudioSource.Play();

			Engine.GetGameObjectsState().SetState( FLAG_STATE_ID.S11_CARPET_FOLDED );
		}
		else
		{
			carpetUnfoldedCollider.enabled   = true;
			carpetFoldedCollider1.enabled    = false;
			carpetFoldedCollider2.enabled    = false;

			Engine.GetCameraManager().StartCinematicCameraAnimation( ccCarpetUnfold );

			// Unfolding reuses the fold clip with the true argument rather than playing a separate
			// clip.
			AnimationManager.PlayAnimation( carpetBonesGameObject, carpetFoldAnimation, true );

			carpetUnfoldAudioSource.Play();

			Engine.GetGameObjectsState().UnsetState( FLAG_STATE_ID.S11_CARPET_FOLDED );
		}

		// The wait follows the camera cinematic's total duration, not the carpet animation's
		// length.
		yield return new WaitForSeconds( Engine.GetCameraManager().GetCinematicControllerTotalDuration() );

		Engine.GetCameraManager().CinematicMaskClose();

		// The enable loop runs before the disable loop, so a collider listed in both arrays ends
		// up disabled.
		foreach ( Collider collider in colliderToEnable )
		{
			collider.enabled = true;
		}

		foreach ( Collider collider in colliderToDisable )
		{
			collider.enabled = false;
		}

		IOManager.SaveGame();
		behaveIsDone = true;
		Engine.SetTouchEnabled( true );
	}
}
