/*
 * Drives the underwater fish and the puzzle to catch it. Update gives the fish random bubbles and
 * moves its pivot toward a target transform. On arrival it picks a new random position, or it
 * stops and faces a fixed direction once the worm has lured it. Plain taps and the wrong item make
 * the fish dart off at high speed and then ease back. Using the worm runs the love cinematic and
 * pins the fish to the last entry of fishPosition. The empty bowl then catches it, sets the saved
 * flags and moves to the cliff scene.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S14-UNDERWATER/S14FishBehaviour")]
public class S14FishBehaviour : InteractiveObjectBehaviour
{
	enum ChangePositionStatus
	{
		BEGIN,
		CHANGING,
		ENDED
	}

	/// <summary>
	/// normalSpeed and fastSpeed are in units per second; fastSpeed is also the upper bound of the
	/// bubble interval.
	/// </summary>
	private const float normalSpeed = 2.0f;
	private const float fastSpeed = 10.0f;

	public GameObject rootObject;
	public Transform fishTarget;
	public Transform[] fishPosition;
	public Transform fishDialoguePivot;
	public MeshRenderer fishEyes;
	public GameObject worm;
	public MeshRenderer wormEyes;
	public AudioSource fishSound;
	public Transform fishPivot;
	public CinematicCameraController cccLove;
	public GameObject tail;

	public ParticleSystem bubbleParticleSystem;
	public ParticleSystem heartParticleSystem;
	public AudioSource bubbleAudioSource;
	public AudioSource heartAudioSource;

	public float speed = 0.1f;
	private int positionIndex;
	/// <summary>
	/// The two most recently chosen position indices, oldest first, so random picks never repeat
	/// either of them.
	/// </summary>
	private int[] fishPositionBuffer = new int[2];
	private bool slowDownSpeed;
	private float slowDownStartTime;
	private bool fishStoped;
	private bool behaveIsDone = true;
	/// <summary>
	/// False once the worm lures the fish; arrival then stops the fish instead of choosing a new
	/// target.
	/// </summary>
	private bool changeRandomPosition = true;
	private bool bubble;
	private float bubbleNextTime;
	/// <summary>
	/// CHANGING is set when a target is assigned and cleared once the target is measurably away
	/// from the pivot.
	/// </summary>
	private ChangePositionStatus changePosition = ChangePositionStatus.ENDED;

	void Start()
	{
		// A caught fish is hidden entirely on scene load.
		if ( Engine.GetGameObjectsState().GetState( FLAG_STATE_ID.S14_FISH_TAKEN ) )
		{
			rootObject.SetActive(  false );
		}
		else
		{
			speed = normalSpeed;
			
			// Worm used but not yet taken: rebuild the lured pose, with the fish stopped at the
			// last position, the worm visible and hearts playing.
			if ( 	Engine.GetGameObjectsState().GetState( FLAG_STATE_ID.S14_WORM_USED ) &&
			      	!Engine.GetGameObjectsState().GetState( FLAG_STATE_ID.S14_WORM_TAKEN ) )
			{
				fishStoped = true;
				changeRandomPosition = false;
				speed = 0.0f;

				// Change the fish orientation
				transform.rotation = new Quaternion(0, 0, 0, 0);
				transform.Rotate(new Vector3( 0, -90, 0));
				
				fishPivot.position = fishPosition[fishPosition.Length - 1].position;
				worm.transform.GetChild( 0 ).GetComponent<SkinnedMeshRenderer>().enabled = true;
				wormEyes.enabled = true;
				AnimationManager.PlayAnimation(worm.transform.GetChild( 0 ).gameObject, "worm-idle");
				
				heartParticleSystem.Play();
				heartAudioSource.Play();
			}
		}
	}
	
	void Update()
	{
		// Starts a bubble burst only if none is running, then schedules the next one 5 to 10
		// seconds later.
		if (Time.time > bubbleNextTime)
		{
			if (!bubble)
			{
				StartCoroutine( Bubble() );
			}
			bubbleNextTime = Time.time + Random.Range( 5.0f, fastSpeed );
		}

		if (slowDownSpeed)
		{
			// Lerp's t is seconds since SlowDownSpeed, clamped to 1, so speed falls from 10 to 2
			// over one second; at t = 0.5 it is 6.
			speed = Mathf.Lerp( fastSpeed, normalSpeed, Time.time - slowDownStartTime );
			
			// Passes 2.1 at about t = 0.99 s, then snaps to exactly normalSpeed and stops easing.
			if ( speed < 2.1 )
			{
				slowDownSpeed = false;
				speed = normalSpeed;
			}
		}

		if (!fishStoped)
		{
			// Arrival is judged within 0.2 units (0.04 squared) of the fish's own transform, while
			// the pivot is what moves.
			if ( (fishTarget.position - transform.position).sqrMagnitude > 0.04f )
			{
				fishPivot.transform.Translate( (fishTarget.position - fishPivot.transform.position).normalized * Time.deltaTime * speed );
				
				transform.LookAt( fishTarget.position );
			}
			else if ( changePosition != ChangePositionStatus.CHANGING )
			{
				if ( changeRandomPosition == true )
				{
					ChangePositionTarget( -1 );
				}
				else
				{
					speed = 0.0f;
					
					// Change the fish orientation
					transform.rotation = new Quaternion(0, 0, 0, 0);
					transform.Rotate(new Vector3( 0, -90, 0));
				}
			}
		}
		
		// A fresh target is farther than 0.2 units from the pivot, so this usually ends the change
		// on the frame after it was made.
		if ( changePosition == ChangePositionStatus.CHANGING )
		{
			if ( (fishTarget.position - fishPivot.transform.position).sqrMagnitude > 0.04f )
			{
				changePosition = ChangePositionStatus.ENDED;
			}
		}
	}

	private void SlowDownSpeed()
	{
		slowDownStartTime = Time.time;
		slowDownSpeed = true;
	}

	/// <summary>
	/// A negative index picks a random position; a non-negative one is used as given.
	/// </summary>
	void ChangePositionTarget(int _positionIndex)
	{
		changePosition = ChangePositionStatus.CHANGING;
		if (_positionIndex < 0)
		{
			// Rerolls until the index differs from both buffered indices. The range 0..Length-2
			// must therefore hold an index outside them, or this loop does not end.
			while (positionIndex == fishPositionBuffer[0] || positionIndex == fishPositionBuffer[1])
			{
				// Random.Range with ints excludes the maximum, so the last position is never
				// chosen at random; only WormInLove targets it.
				positionIndex = Random.Range( 0, fishPosition.Length - 1 );
			}
		}
		else
		{
			positionIndex = _positionIndex;
		}
		
		// Shifts the history: the old newest becomes oldest and the new index is stored as newest.
		fishPositionBuffer[0] = fishPositionBuffer[1];
		fishPositionBuffer[1] = positionIndex;
		fishTarget.position = fishPosition[positionIndex].position;
	}

	public override void Behave ()
	{
		if ( behaveIsDone )
		{
			Engine.SetTouchEnabled( false );

			behaveIsDone = false;
			StartCoroutine( SequentialBehave(false));
		}
	}

	IEnumerator Bubble()
	{
		bubble = true;
		bubbleParticleSystem.gameObject.transform.position = fishPivot.position;
		bubbleAudioSource.Play();
		bubbleParticleSystem.Play ();
		// The bubble flag stays true for one particle-system duration, blocking overlapping bursts
		// from Update and SequentialBehave.
		yield return new WaitForSeconds( bubbleParticleSystem.main.duration );
		bubble = false;
	}

	IEnumerator FishRun()
	{
		slowDownSpeed = false;
		speed = fastSpeed;
		// The tail animation plays at double speed for the 0.6 s burst, then returns to normal
		// while speed eases down.
		tail.GetComponent<Animation>()["fish-tail"].speed = 2;
		fishSound.Play();
		yield return new WaitForSeconds( 0.6f );
		tail.GetComponent<Animation>()["fish-tail"].speed = 1;
		SlowDownSpeed();
	}

	IEnumerator SequentialBehave( bool bowlUsed )
	{
		if ( !bubble )
		{
			StartCoroutine( Bubble() );
		}

		// Outside level 1, or once the fish-taken hint is set, a tap only makes the fish flee,
		// with no dialogue.
		if (LevelManager.CurrentLevel != LEVEL.LEVEL_1 || Engine.GetGameObjectsState().GetState( FLAG_STATE_ID.S14_FISH_TAKEN_HINT ) )
		{
			yield return StartCoroutine( FishRun() );
		}
		else if ( !Engine.GetGameObjectsState().GetState( FLAG_STATE_ID.S14_WORM_USED ) )
		{
			if ( bowlUsed )
			{
				Engine.GetDialogBallon().Pop( "D14_FISH_TRY_TO_CATCH_WITH_BOWL" );
			}
			else
			{
				Engine.GetDialogBallon().Pop( "D14_FISH_TRY_TO_CATCH" );
			}

			yield return StartCoroutine( FishRun() );
		}
		else
		{
			Engine.GetDialogBallon().Pop( "D14_CARRY_HER" );
		}

		behaveIsDone = true;
		Engine.SetTouchEnabled( true );
		yield return null;
	}


	/// <summary>
	/// Scans indices 0 to Length-2, skipping the last position. Each candidate is compared with
	/// index 0's distance, so the result is the last index in that range farther from the pivot
	/// than index 0.
	/// </summary>
	private int FurtherPositionIndex()
	{
		int furtherPositionIndex = 0;
		float furtherPositionDistance = Vector3.Distance( fishPosition[0].position, fishPivot.position );
		
		for( int i = 1; i < fishPosition.Length - 1; i++)
		{
			if ( Vector3.Distance( fishPosition[i].position, fishPivot.position ) > furtherPositionDistance )
			{
				furtherPositionIndex = i;
			}
		}

		return furtherPositionIndex;
	}

	public override void InventoryItemInteractionBehave (INVENTORY_ITEM selectedItem)
	{
		if ( behaveIsDone )
		{
			Engine.SetTouchEnabled( false );
			behaveIsDone = false;

			// Item handling runs as follows. The bowl before the worm is rejected with a flee. The
			// bowl after the worm catches the fish unless the hint flag is set. The worm lures the
			// fish if not used yet. Anything else is ignored.
			if ( selectedItem == INVENTORY_ITEM.FISH_BOWL_EMPTY && !Engine.GetGameObjectsState().GetState( FLAG_STATE_ID.S14_WORM_USED ) )
			{
				StartCoroutine( SequentialBehave( true ) );
				StartCoroutine( Engine.GetInventory().RejectSelectedItem() );
			}
			else if ( selectedItem == INVENTORY_ITEM.FISH_BOWL_EMPTY && Engine.GetGameObjectsState().GetState( FLAG_STATE_ID.S14_WORM_USED ) )
			{
				if ( !Engine.GetGameObjectsState().GetState( FLAG_STATE_ID.S14_FISH_TAKEN_HINT ) )
				{
					StartCoroutine( TakeFishInBowl() );
				}
				else
				{
					StartCoroutine( SequentialBehave( true ) );
					StartCoroutine( Engine.GetInventory().RejectSelectedItem() );
				}
			}
			else if ( selectedItem == INVENTORY_ITEM.WORM && !Engine.GetGameObjectsState().GetState( FLAG_STATE_ID.S14_WORM_USED ) )
			{
				StartCoroutine( WormInLove() );
			}
			else
			{
				// The guard and touch are released immediately here because no coroutine will
				// release them.
				behaveIsDone = true;
				Engine.SetTouchEnabled( true );
			}
		}
	}

	IEnumerator WormInLove()
	{
		WELVEREX_MusicManager.StopAllMusic( 2.0f );
		WELVEREX_MusicManager.PlayForegroundMusic( MUSIC_CLIP.CHAPTER1_FISH_AND_WORM ,0.3f ,1.0f, 2.3f, false, true );

		Engine.GetCameraManager().CinematicMaskOpen();

		Engine.GetInventory().RemoveItem( INVENTORY_ITEM.WORM );
		AnimationManager.PlayAnimation( worm.transform.GetChild( 0 ).gameObject, "worm-up" );

		worm.transform.GetChild( 0 ).GetComponent<SkinnedMeshRenderer>().enabled = true;
		wormEyes.enabled = true;
		
		yield return new WaitForSeconds( worm.transform.GetChild( 0 ).GetComponent<Animation>()["worm-up"].length );
		AnimationManager.PlayAnimation( worm.transform.GetChild( 0 ).gameObject, "worm-idle" );

		// The fish pauses for a second before heading to the last position.
		speed = 0.0f;
		
		yield return new WaitForSeconds( 1.0f );
		
		changeRandomPosition = false;
		ChangePositionTarget( fishPosition.Length - 1 );
		speed = normalSpeed;
		
		// Travel time is distance divided by normalSpeed, less 0.5 s, e.g. 7 units gives 3 s. The
		// black fade therefore starts just before arrival.
		yield return new WaitForSeconds( Vector3.Distance( fishPivot.position, fishPosition[fishPosition.Length - 1].position ) / normalSpeed - 0.5f);
		
		Engine.GetCameraManager().FadeInBlack();
		yield return new WaitForSeconds( Engine.GetCameraManager().GetBlackFadePanelDuration() );
		
		Engine.GetCameraManager().StartCinematicCameraAnimation( cccLove );
		
		Engine.GetCameraManager().FadeOutBlack();
		yield return new WaitForSeconds( Engine.GetCameraManager().GetBlackFadePanelDuration() );
		
		yield return new WaitForSeconds( Engine.GetCameraManager().GetCinematicControllerTotalDuration() );
		
		yield return new WaitForSeconds( 1.0f );

		heartParticleSystem.Play();
		heartAudioSource.Play();

		// S14_WORM_USED is set only after the cinematic, so an interruption leaves the puzzle
		// unsolved in the save.
		Engine.GetGameObjectsState().SetState( FLAG_STATE_ID.S14_WORM_USED );

		yield return new WaitForSeconds( 2.0f );

		WELVEREX_AchievementManager.ReportAchievementProgress( ACHIEVEMENT_ID.FISH_AND_WORM );

		IOManager.SaveGame();

		Engine.SetTouchEnabled( true );
		Engine.GetCameraManager().CinematicMaskClose();
		behaveIsDone = true;

		yield return null;
	}


	IEnumerator TakeFishInBowl()
	{
		heartParticleSystem.Stop();

		worm.transform.GetChild( 0 ).GetComponent<SkinnedMeshRenderer>().enabled = false;
		wormEyes.enabled = false;

		// Hides the fish's mesh and eyes instead of deactivating it; on the next load Start
		// deactivates the root because S14_FISH_TAKEN is set.
		transform.GetChild( 0 ).GetComponent<SkinnedMeshRenderer>().enabled = false;
		fishEyes.GetComponent<MeshRenderer>().enabled = false;

		Engine.GetInventory().RemoveItem( INVENTORY_ITEM.FISH_BOWL_EMPTY );

		fishSound.Play();
		yield return StartCoroutine( Bubble() );

		// Waits the delay returned by AddItem; a negative return gives no wait and the flags are
		// still set.
		yield return new WaitForSeconds( Engine.GetInventory().AddItem( INVENTORY_ITEM.FISH_BOWL ) );

		Engine.GetGameObjectsState().SetState( FLAG_STATE_ID.S14_FISH_TAKEN );
		Engine.GetGameObjectsState().SetState( FLAG_STATE_ID.S14_FISH_TAKEN_HINT );
		Engine.GetGameObjectsState().SetState( FLAG_STATE_ID.S14_WORM_TAKEN );

		WELVEREX_GameAnalytics.SubmitGameProgress(WELVEREX_GameAnalytics.GAME_PROGRESS.Chapter01_02GetGilly);

		IOManager.SaveGame();
		// Touch and the guard are not restored, since the scene change replaces this object.
		Engine.GetSceneManager().ChangeScene( SCENE.CLIFF, LOCATION.DEFAULT_LOCATION, true );

		yield return null;
	}
}
