/*
 * Moves the car linearly between the mine and dump anchors over travelDuration seconds, carrying
 * the character parented to it. GoToDump and GoToMine start the ride and return its duration for
 * callers to wait on.
 */
using UnityEngine;

public class S18BridgeCarBehaviour : MonoBehaviour 
{
	public Transform 	characterParenting;
	public Transform 	mineLocation;
	public Transform 	dumpLocation;
	float 				movingTimer;
	bool 				move;
	Vector3 			startPosition;
	Vector3 			endPosition;
	public float 		travelDuration = 10f;

	void Start()
	{
		Engine.GetCharacterMotor().ParentingEnable( characterParenting );
	}

	public float GoToDump()
	{
		startPosition 	= mineLocation.position;
		endPosition 	= dumpLocation.position;
		movingTimer 	= 0f;
		move 			= true;
		return travelDuration;
	}

	public float GoToMine()
	{
		startPosition 	= dumpLocation.position;
		endPosition 	= mineLocation.position;
		movingTimer 	= 0f;
		move 			= true;
		return travelDuration;
	}
	
	void Update()
	{
		if ( move )
		{
			movingTimer += Time.deltaTime;
			// Vector3.Lerp clamps the factor, so at 5 of 10 seconds the car is halfway, and the
			// final frame stops at endPosition.
			transform.position = Vector3.Lerp(startPosition, endPosition, movingTimer / travelDuration);
			if (movingTimer >= travelDuration)
			{
				move = false;
			}
		}
	}
}
