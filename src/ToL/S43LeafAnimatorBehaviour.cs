/*
 * Flies the leaf through the tunnel along a chain of waypoints. Travel starts the flight animation
 * and lerps toward the first location. Update then lerps to the next location once the leaf is
 * within 0.5 units of the current one, and starts the outro music once it is within 2 units of the
 * last one. On reaching the last location it asks the leaf puzzle whether the player lost, and
 * moves to the next level only if not.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu( "Behaviours/S43-Place Of Birth Tunnel/S43LeafAnimatorBehaviour" )]
public class S43LeafAnimatorBehaviour : MonoBehaviour 
{	
	public Transform[] tunnelLocations;
	
	public Animator leafAnimator;
	readonly private string FLIGHT_ANIMATOR_BOOL = "Flight";		
		
	public S43LeafBehaviour leafBehaviour;
	
	public AudioClip leafOutroAudioClip;
	
	private TransformLerpAnimation transformLerpAnimation;
	
	private int tunnelLocationIndex;
	
	private int leafFlightId;
	
	private bool isMoving;	
	
	private bool checkingDistanceForMusic;
	
	void Start()
	{
		transformLerpAnimation = GetComponent<TransformLerpAnimation>();
		transformLerpAnimation.smooth = true;
		
		tunnelLocationIndex = 0;	
	}
	
	public void Travel()
	{
		leafFlightId = Animator.StringToHash( FLIGHT_ANIMATOR_BOOL );		
		leafAnimator.SetBool( leafFlightId, true );
		
		tunnelLocationIndex = 0;
					
		transformLerpAnimation.Lerp( tunnelLocations[ tunnelLocationIndex ], 2 );
		
		isMoving = true;
		checkingDistanceForMusic = true;
	}
	
	private IEnumerator LeafOutroMusic()
	{
		WELVEREX_MusicManager.PlayForegroundMusic( leafOutroAudioClip, 0.8f, 1.0f, 0.0f, false, true );
		yield return null;
		// One frame after the outro track starts, the loop layer started in the tree scene fades
		// out over 4 s.
		S42LeafBehaviour.GetLeafLoopAudioLayer().Stop( 4.0f );
	}
	
	void Update()
	{	
		if( isMoving )
		{
			if( checkingDistanceForMusic )
			{
				// Checked each frame until it fires once; the flag then turns it off for the rest
				// of the flight.
				if( Vector3.Distance( transform.position, tunnelLocations[ tunnelLocations.Length - 1 ].position ) < 2.0f )
				{
					checkingDistanceForMusic = false;
					StartCoroutine( LeafOutroMusic() );
				}
			}
			
			if( Vector3.Distance( transform.position, tunnelLocations[ tunnelLocationIndex ].position ) < 0.5f )
			{
				tunnelLocationIndex++;
			
				// With 3 locations, reaching index 2 makes the index 3, which equals the length,
				// so the flight stops.
				if( tunnelLocationIndex == tunnelLocations.Length )
				{
					isMoving = false;
					
					// IsLoosing also stops the leaf puzzle's timer, so the puzzle ends when the
					// flight ends.
					if( !leafBehaviour.IsLoosing() )
					{
						Engine.GetTaskManager().NextLevel();
					}
				}
				else
				{
					transformLerpAnimation.Lerp( tunnelLocations[ tunnelLocationIndex ], 2 );
				}				
			}
		}
	}
}
