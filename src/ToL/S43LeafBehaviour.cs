/*
 * Runs a timed tap puzzle during the leaf flight. Update switches between two states: first a
 * random wait between the min and max durations, then a glow that must be tapped within
 * actionDuration. A tap in time goes back to the random wait; otherwise Loose counts the failure
 * and sends the player back to the tree scene. The animator calls IsLoosing at the end of the
 * flight, which also halts the timer.
 */
using UnityEngine;
using System.Collections;

public class S43LeafBehaviour : InteractiveObjectBehaviour
{	
	/// <summary>
	/// Static, so the failure count survives the scene reload after a loss and makes later attempts
	/// more lenient.
	/// </summary>
	private static int puzzleIteration = 0;
	
	public float minNextActionDuration;
	public float maxNextActionDuration;
	
	public float actionDuration;
	
	public FadeMeshFX glowFadeFx;
	public TransformLerpAnimation transformLerpFX;
	public SmoothFollow cameraSmoothFollow;
	public CameraLookAt cameraLookAt;
	
	public AudioSource leafAudioSource;
	
	private enum ACTION_STATUS
	{
		WAIT_FOR_NEXT_ACTION,
		WAIT_FOR_PLAYER_INPUT
	}
	
	private float timer;
	private float nextActionDuration;
		
	private bool playerTap;
	
	private ACTION_STATUS actionStatus;
	
	private bool isUpdating;
	private bool isLoosing;
		
	void Start()
	{
		glowFadeFx.HideInstantly();
		
		WaitForNextAction();
		
		isLoosing = false;
		
		// Example: iterations 0 to 3 give 1.0 s; iteration 7 gives InverseLerp(4,10,7) = 0.5,
		// adding 0.25 for 1.25 s; iteration 10 and above give 1.5 s because InverseLerp clamps at
		// 1.
		actionDuration = 1.0f;
		if( puzzleIteration > 3 )
		{
			actionDuration += Mathf.Lerp( 0.0f, 0.5f, Mathf.InverseLerp( 4, 10, puzzleIteration ) );
		}
		if( puzzleIteration == 10 )
		{
			actionDuration = 1.5f;
		}
	}
		
	public override void Behave()
	{
	
	}
	
	void OnMouseUpAsButton()
	{
		GetComponent< Collider >().enabled = false;	
		
		GlowTapped( 0.2f );
		
		playerTap = true;
	}
	
	/// <summary>
	/// Also sets isUpdating to false, freezing the puzzle as a side effect of the query.
	/// </summary>
	public bool IsLoosing()
	{
		isUpdating = false;
		return isLoosing;
	}
	
	void WaitForNextAction()
	{
		isUpdating = false;
		
		timer = 0;
		
		nextActionDuration = Random.Range( minNextActionDuration, maxNextActionDuration );
		
		actionStatus = ACTION_STATUS.WAIT_FOR_NEXT_ACTION;
		
		isUpdating = true;
	}
	
	void WaitForPlayerInput()
	{
		isUpdating = false;
		
		playerTap = false;
		
		timer = 0;
		
		actionStatus = ACTION_STATUS.WAIT_FOR_PLAYER_INPUT;
		
		GlowFadeIn( 0.3f );
		
		isUpdating = true;
	}
	
	void GlowFadeIn( float duration )
	{
		// The glow grows from 1.7 to 2.0 in scale over the given duration while it fades in.
		transformLerpFX.Lerp( Vector3.one * 1.7f, Vector3.one * 2.0f, duration );
		glowFadeFx.FadeToAlpha( duration, 0.2f );
	}
	
	void GlowTapped( float duration )
	{
		leafAudioSource.Play();
		
		// Bursts to three times the current scale while the glow fades out, as feedback for a
		// successful tap.
		transformLerpFX.Lerp( transform.localScale, transform.localScale * 3.0f, duration );	
		glowFadeFx.FadeOut( duration );
	}
	
	void GlowFadeOut( float duration )
	{
		GetComponent< Collider >().enabled = false;	
		
		transformLerpFX.Lerp( transform.localScale, transform.localScale * 1.5f, duration );
		
		glowFadeFx.FadeOut( duration );
	}
	
	IEnumerator Loose()
	{
		isLoosing = true;
		// Stopping Update here makes sure Loose is started only once.
		isUpdating = false;
		
		puzzleIteration++;
		
		GlowFadeOut( 0.3f );
		
		cameraLookAt.lookAtEnabled = false;
		cameraSmoothFollow.Damping = 0.1f;
		
		yield return new WaitForSeconds( 1.0f );
		
		Engine.GetDialogBallon().PopGenericExamine( "D43_LOST_LEAF" );
		
		yield return new WaitForSeconds( 2.0f );
		
		Engine.GetSceneManager().ChangeScene( SCENE.TREE_OF_LIFE, LOCATION.DEFAULT_LOCATION );
	}
	
	void Update()
	{
		if( isUpdating )
		{
			timer += Time.deltaTime;
		
			switch( actionStatus )
			{
			case ACTION_STATUS.WAIT_FOR_NEXT_ACTION:
				if( timer > nextActionDuration )
				{
					WaitForPlayerInput();
				}
				break;
			
			case ACTION_STATUS.WAIT_FOR_PLAYER_INPUT:
				// The tap is checked before the timeout, so a tap on the frame the time runs out
				// still counts.
				if( playerTap )
				{
					WaitForNextAction();
				}
				else
				{
					if( timer > actionDuration )
					{
						StartCoroutine( Loose() );
					}
				}
				break;
			}
		}
	}
}
