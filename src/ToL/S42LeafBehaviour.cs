/*
 * Controls the leaf that carries the character from the tree of life to the tunnel. Start shows or
 * hides the leaf from the saved blossom flag. Blosssom, called by S42RootsBehaviour, makes the
 * leaf appear and grow. Behave runs the flight coroutine: it plays a cinematic, the flight
 * animation and a looping track, moves the character along a path, sets the leaf-mode flags, saves
 * and loads the tunnel scene. The loop's audio layer is kept in a static field so the tunnel scene
 * can fade it out later.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu( "Behaviours/S42-Tree of Life/S42LeafBehaviour" )]
public class S42LeafBehaviour : InteractiveObjectBehaviour
{
	public CinematicCameraController cccLeafFlight;
	
	public CharacterMotionController pathToCave;
	
	public Animator animator;
	
	public SkinnedMeshRenderer leafSkinMeshRenderer;
	
	public Transform leafPivot;
	
	public GameObject leadSystemAnimationPivot;
	public AnimationClip leafFlightAnimationClip;
	
	public Collider leafCollider;
	
	public AutoRotate leafAutoRotate;
	
	public AudioClip leafLoopAudioClip;
	public AudioSource leafBlossomAudioSource;
		
	/// <summary>
	/// Static, so it outlives this scene's objects; S43LeafAnimatorBehaviour fetches it through
	/// GetLeafLoopAudioLayer to stop the loop during the tunnel flight.
	/// </summary>
	private static WELVEREX_AudioLayer leafLoopAudioLayer;
	
	private int flightId;
	
	readonly private string FLIGHT_ANIMATOR_BOOL = "Flight";	
	
	private bool m_FirstTime = true;
	
	public static WELVEREX_AudioLayer GetLeafLoopAudioLayer()
	{
		return leafLoopAudioLayer;	
	}
	
	void Start()
	{
		flightId = Animator.StringToHash( FLIGHT_ANIMATOR_BOOL );	
		
		// An unblossomed leaf starts invisible and untappable at a scale of 0.1, which is the size
		// Blosssom later grows it from.
		if( !Engine.GetGameObjectsState().GetState( FLAG_STATE_ID.S42_LEAF_BLOSSMED ) )
		{
			leafSkinMeshRenderer.enabled = false;
			leafCollider.enabled = false;
			leafPivot.localScale = new Vector3( 0.1f, 0.1f, 0.1f );
		}
		else
		{
			leafSkinMeshRenderer.enabled = true;
			leafCollider.enabled = true;
			leafPivot.localScale = Vector3.one;
		}
	}
	
	public override void Behave()
	{
		// Touch is not turned back on here because the flight ends in a scene change.
		Engine.SetTouchEnabled( false );
			
		StartCoroutine( LeafFlightToCave() );
	}
	
	IEnumerator LeafFlightToCave()
	{
		if( m_FirstTime )
		{
			WELVEREX_MusicManager.StopAllMusic( 5.0f );
		
			m_FirstTime = false;
		}
		
		Engine.GetCameraManager().CinematicMaskOpen( new CinematicParam[]{CinematicParam.FastForwardDisabled} );
		Engine.GetCameraManager().StartCinematicCameraAnimation( cccLeafFlight );
		
		// Once the static layer is set, later flights reuse it instead of starting a second copy
		// of the loop.
		if( leafLoopAudioLayer == null )
		{
			leafLoopAudioLayer = WELVEREX_MusicManager.PlayForegroundMusic( leafLoopAudioClip, 0.8f, 1.0f, 5.3f, true, true );
		}
		
		animator.SetBool( flightId, true );
		leafAutoRotate.StartRotating();
		AnimationManager.PlayAnimation( leadSystemAnimationPivot, leafFlightAnimationClip.name );
		
		// The character starts moving 5.3 s into the flight, and the second wait covers the rest
		// of the clip, so the total wait equals the clip length (for example, an 8 s clip gives
		// 5.3 + 2.7).
		yield return new WaitForSeconds( 5.3f );
		
		Engine.GetCharacterMotor().Move( pathToCave );
		
		yield return new WaitForSeconds( leafFlightAnimationClip.length - 5.3f );
		
		// The hint flag is saved, but S43_LEAF_MODE is set only after the save; the tunnel init
		// reads it to pick the leaf intro, and the tree scene's Start clears it again.
		Engine.GetGameObjectsState().SetState( FLAG_STATE_ID.S43_LEAF_MODE_ONE_HINT );
		
		IOManager.SaveGame();
	
		Engine.GetGameObjectsState().SetState( FLAG_STATE_ID.S43_LEAF_MODE );
		Engine.GetSceneManager().ChangeScene( SCENE.PLACE_OF_BIRTH_TUNNEL, LOCATION.DEFAULT_LOCATION );
	}
	
	/// <summary>
	/// Returns the 0.5 s growth time so the caller can wait exactly until the leaf reaches full
	/// size.
	/// </summary>
	public float Blosssom()
	{
		leafBlossomAudioSource.Play();
		
		leafSkinMeshRenderer.enabled = true;
		
		leafCollider.enabled = true;
		
		leafPivot.GetComponent<TransformLerpAnimation>().Lerp( leafPivot.localScale, Vector3.one, 0.5f );
		
		return 0.5f;
	}
}
