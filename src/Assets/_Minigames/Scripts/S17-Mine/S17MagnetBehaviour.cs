/*
 * Runs the mine crane puzzle: a magnet on a chain moves between four locations, and when switched
 * on above the mine car it pulls the car to itself; switched off, it drops the car at the magnet's
 * location. Buttons call the Move methods and the lever calls MagnetizeOn or MagnetizeOff. These
 * only start a timed animation, which Update advances each frame and completes by writing the
 * location and car flags and saving. Moving and magnetizing share startPosition, endPosition and
 * movingStartTime, so each entry point refuses to start while either is running. Start restores
 * the magnet and car from the saved flags.
 */
using UnityEngine;

public class S17MagnetBehaviour : MonoBehaviour 
{
	/// <summary>
	/// Values double as indices into magnetlocation and carLocation, so both arrays need four
	/// entries in L1 to L4 order.
	/// </summary>
	enum MAGNET_LOCATION
	{
		L1,
		L2,
		L3,
		L4
	};

	public Transform	chainPivot;
	public Transform[]	magnetlocation;
	public Transform[] 	carLocation;
	
	public Transform	magnetPivot;
	public Transform	carPivot;

	public Rigidbody 	magnetRigidbody;
	public Collider		magnetMeshCollider;
	public AudioSourceManager
						magnetAudio;

	public AudioSource	cartAudioSource;
	public AudioClip	cartOnGroundAudioClip;
	public AudioClip	cartOnMagnetAudioClip;
	
	public AudioSource chainAudioSource;

	MAGNET_LOCATION 	currentMagnetLocation;
	MAGNET_LOCATION 	currentCarLocation;
	
	float 				magnetizeDuration		= 0.1f;
	float				movingDuration			= 3f;    
	
	bool				isMagnetizing;
    bool				isMoving;

	Vector3				startPosition;
    Vector3				endPosition;
    
    float				movingStartTime;

	float				_x;
	
	void Start()
	{
		magnetMeshCollider.enabled = false;
		InitMagnet();
		// When arriving from the bridge, the car's saved location is ignored and taken to be L4,
		// and the magnet collider stays disabled.
		if (Engine.GetSceneManager().GetPrevScene() != SCENE.BRIDGE)
		{
			InitCar();
		}
		else currentCarLocation = MAGNET_LOCATION.L4;
		
		if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S17_MAGNET_ON))
		{
			magnetAudio.PlayAudio();
		}
	}
	
	
	/// <summary>
	/// Checks the four location flags in order; if none is set, the field keeps its default, L1.
	/// </summary>
	void InitMagnet()
	{
		if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S17_MAGNET_LOCATION_1))
		{
			currentMagnetLocation = MAGNET_LOCATION.L1;
		}
		else if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S17_MAGNET_LOCATION_2))
		{
			currentMagnetLocation = MAGNET_LOCATION.L2;
		}
		else if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S17_MAGNET_LOCATION_3))
		{
			currentMagnetLocation = MAGNET_LOCATION.L3;
		}
		else if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S17_MAGNET_LOCATION_4))
		{
			currentMagnetLocation = MAGNET_LOCATION.L4;
		}
		transform.position = magnetlocation[(int)currentMagnetLocation].position;
	}
	
	void InitCar()
	{
		// A car saved as hanging is reparented to the magnet pivot at its origin and rejoined
		// through the FixedJoint. A grounded car is placed at its saved carLocation, and the
		// magnet collider is enabled.
		if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S17_CAR_ON_MAGNET))
		{
			currentCarLocation = currentMagnetLocation;
			
			carPivot.parent = magnetPivot;
			carPivot.transform.localPosition = Vector3.zero;
			
			carPivot.GetComponent<FixedJoint>().connectedBody = magnetRigidbody;
			carPivot.GetComponent<Rigidbody>().isKinematic = false;
		}
		else
		{
			magnetMeshCollider.enabled = true;
			if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S17_CAR_LOCATION_1))
			{
				currentCarLocation = MAGNET_LOCATION.L1;
			}
			else if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S17_CAR_LOCATION_2))
			{
				currentCarLocation = MAGNET_LOCATION.L2;
			}
			else if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S17_CAR_LOCATION_3))
			{
				currentCarLocation = MAGNET_LOCATION.L3;
			}
			else if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S17_CAR_LOCATION_4))
			{
				currentCarLocation = MAGNET_LOCATION.L4;
			}
			carPivot.transform.position = carLocation[(int)currentCarLocation].position;
		}
	}

	/// <summary>
	/// Clears all four location flags before setting one, so after each completed move exactly one
	/// stays set.
	/// </summary>
	void SetMagnetState(MAGNET_LOCATION _location)
	{
		Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S17_MAGNET_LOCATION_1);
		Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S17_MAGNET_LOCATION_2);
		Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S17_MAGNET_LOCATION_3);
		Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S17_MAGNET_LOCATION_4);
		switch (_location)
		{
			case MAGNET_LOCATION.L1:
				Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S17_MAGNET_LOCATION_1);
				break;
			case MAGNET_LOCATION.L2:
				Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S17_MAGNET_LOCATION_2);
				break;
			case MAGNET_LOCATION.L3:
				Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S17_MAGNET_LOCATION_3);
				break;
			case MAGNET_LOCATION.L4:
				Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S17_MAGNET_LOCATION_4);
				break;
		}
	}
	
	void SetCarState(MAGNET_LOCATION _location)
	{
		Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S17_CAR_LOCATION_1);
		Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S17_CAR_LOCATION_2);
		Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S17_CAR_LOCATION_3);
		Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S17_CAR_LOCATION_4);
		switch (_location)
		{
		case MAGNET_LOCATION.L1:
			Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S17_CAR_LOCATION_1);
			break;
		case MAGNET_LOCATION.L2:
			Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S17_CAR_LOCATION_2);
			break;
		case MAGNET_LOCATION.L3:
			Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S17_CAR_LOCATION_3);
			break;
		case MAGNET_LOCATION.L4:
			Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S17_CAR_LOCATION_4);
			break;
		}
	}
	
	/// <summary>
	/// L1 is the hub. Left goes from L1 to L2, or from L3 back to L1; Right goes from L1 to L3, or
	/// from L2 back to L1; Forward goes from L4 to L1; Backward from L1 to L4. Any other press does
	/// nothing.
	/// </summary>
	public void MoveLeft()
	{
		if (currentMagnetLocation == MAGNET_LOCATION.L1)
		{
			Move(MAGNET_LOCATION.L2);
		}
		else if (currentMagnetLocation == MAGNET_LOCATION.L3)
		{
			Move(MAGNET_LOCATION.L1);
		}
	}
	
	public void MoveRight()
	{
		if (currentMagnetLocation == MAGNET_LOCATION.L1)
		{
			Move(MAGNET_LOCATION.L3);
		}
		else if (currentMagnetLocation == MAGNET_LOCATION.L2)
		{
			Move(MAGNET_LOCATION.L1);
		}
	}
	
	public void MoveForward()
	{
		if (currentMagnetLocation == MAGNET_LOCATION.L4)
		{
			Move(MAGNET_LOCATION.L1);
		}
	}
	
	public void MoveBackward()
	{
		if (currentMagnetLocation == MAGNET_LOCATION.L1)
		{
			Move(MAGNET_LOCATION.L4);
		}
	}
	
	/// <summary>
	/// Sets S17_MAGNET_ON and returns true whenever idle, but starts pulling the car in only when
	/// the car sits at the magnet's location. Returns false during a move or pickup.
	/// </summary>
	public bool MagnetizeOn()
	{
		if (!isMoving && !isMagnetizing)
		{
			magnetAudio.PlayAudio();
			
			Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S17_MAGNET_ON);
			
			if (currentCarLocation == currentMagnetLocation)
			{
				magnetMeshCollider.enabled = false;
				// Parenting first makes the car's localPosition relative to the magnet pivot, so
				// Update can lerp it from its current offset to zero.
				carPivot.parent = magnetPivot;
				startPosition = carPivot.localPosition;
				endPosition = Vector3.zero;
				movingStartTime = Time.time;
				isMagnetizing = true;
				return true;
			}
			else
			{
				IOManager.SaveGame();
				return true;
			}
		}
		return false;
	}
	
	public bool MagnetizeOff()
	{
		if (!isMoving && !isMagnetizing)
		{
			magnetAudio.StopAudio();
			
			Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S17_MAGNET_ON);
			
			if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S17_CAR_ON_MAGNET))
			{
				carPivot.GetComponent<Rigidbody>().isKinematic = true;
				carPivot.GetComponent<FixedJoint>().connectedBody = null;
				// With no parent, localPosition equals world position, so Update can lerp it
				// between the world-space start and the carLocation target.
				carPivot.parent = null;
				carPivot.rotation = Quaternion.identity;
				startPosition = carPivot.position;
				endPosition = carLocation[(int)currentMagnetLocation].position;
				movingStartTime = Time.time;
				isMagnetizing = true;
				// The car's location changes only when it is dropped, and it becomes the magnet's
				// current location.
				currentCarLocation = currentMagnetLocation;
				SetCarState(currentCarLocation);
				return true;
			}
			else
			{
				IOManager.SaveGame();
				return true;
			}
		}
		return false;
	}

	void Move(MAGNET_LOCATION newLocation)
	{
		if (!isMoving && !isMagnetizing)
		{
			chainAudioSource.Play();
			
			startPosition = chainPivot.position;
			endPosition = magnetlocation[(int)newLocation].position;
			movingStartTime = Time.time;
			isMoving = true;
			// The target location is recorded at once, while the saved flag is written only when
			// the move completes in Update.
			currentMagnetLocation = newLocation;
		}
	}

    void Update()
    {
        if (isMoving)
        {
			_x = (Time.time - movingStartTime) / movingDuration;
	        // Smoothstep ease 3x² − 2x³. A quarter of the way through the 3-second move (x =
	        // 0.25), the chain has covered 0.1875 − 0.03125 = 0.15625 of the distance; at x = 0.5
	        // it has covered half.
	        _x = Mathf.Pow(_x, 2f) * 3f - Mathf.Pow(_x, 3f) * 2f;
	        chainPivot.position = Vector3.Lerp(startPosition, endPosition, _x);
	        
	        if (Time.time - movingStartTime >= movingDuration)
	        {
				SetMagnetState(currentMagnetLocation);
				isMoving = false;
				// Arriving with the magnet on and no car attached retries MagnetizeOn, which pulls
				// the car in if it is at this location. isMoving is cleared just before, so the
				// guard lets the call through.
				if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S17_MAGNET_ON) && !Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S17_CAR_ON_MAGNET))
				{
	        		MagnetizeOn();
				}
				else
				{
					IOManager.SaveGame();
				}
	        }
        }

        if (isMagnetizing)
        {
			_x = (Time.time - movingStartTime) / magnetizeDuration;
	        // Linear over 0.1 s; Vector3.Lerp clamps the factor at 1, so the last frame lands
	        // exactly on endPosition.
	        carPivot.localPosition = Vector3.Lerp(startPosition, endPosition, _x);
	        
	        if (Time.time - movingStartTime >= magnetizeDuration)
	        {
			    isMagnetizing = false;
			    
			    // The flag tells pickup from drop. If it is unset, the pull just finished, so the
			    // car is joined to the magnet rigidbody and made physical. If it is set, the drop
			    // finished, so the flag is cleared and the collider returns.
			    if (!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S17_CAR_ON_MAGNET))
				{
					Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S17_CAR_ON_MAGNET);
				
					 carPivot.GetComponent<FixedJoint>().connectedBody = magnetRigidbody;
					 carPivot.GetComponent<Rigidbody>().isKinematic = false;
				 	cartAudioSource.clip = cartOnMagnetAudioClip;
				 	cartAudioSource.Play();
				}
				else
				{
					Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S17_CAR_ON_MAGNET);
					cartAudioSource.clip = cartOnGroundAudioClip;
				 	cartAudioSource.Play();
					magnetMeshCollider.enabled = true;
				}
				IOManager.SaveGame();
	        }
        }
    }
}
