/*
 * When tapped, moves the camera to this object. It writes its own position and rotation into the
 * first location of the cinematic controller, plays that animation with touch disabled, and
 * re-enables touch once the animation's duration has passed.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu( "Behaviours/S43-Place Of Birth Tunnel/S43ObjectBehaviour" )]
public class S43ObjectBehaviour : InteractiveObjectBehaviour 
{
	public CinematicCameraController cccGeneral;

	void Start()
	{
	
	}

	public override void Behave()
	{
		Engine.SetTouchEnabled( false );
		
		StartCoroutine( TravelToObject() );
	}	
	
	IEnumerator TravelToObject()
	{
		Engine.GetCameraManager().CinematicMaskOpen();
		
		// The location transform is moved in place, so every object sharing this controller
		// overwrites it with its own pose before playing.
		cccGeneral.cameraLocations[ 0 ].location.position = new Vector3( transform.position.x, transform.position.y, transform.position.z );
		cccGeneral.cameraLocations[ 0 ].location.rotation = transform.rotation;
		
		Engine.GetCameraManager().StartCinematicCameraAnimation( cccGeneral );
			
		yield return new WaitForSeconds( cccGeneral.duration );
		
		Engine.SetTouchEnabled( true );
		Engine.GetCameraManager().CinematicMaskClose();
	}
}
