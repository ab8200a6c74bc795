/*
 * Moves the player camera and its look-at pivot for cutscenes and scripted shots, and wraps screen
 * fades and cinematic masks. A cinematic started through StartCinematicCameraAnimation is stepped
 * in Update, which eases both transforms leg by leg through a controller's cameraLocations and can
 * finish with a leg back to the pose saved at start. LateUpdate then applies transform parenting,
 * so it overrides cinematic positions written in the same frame. Awake registers the instance with
 * Engine, and Start caches the two transforms and the original damping, so the other public
 * methods assume Start has run.
 */
using UnityEngine;
using Brisatec.Framework;
using Prime31.MessageKit;

public class CameraManager : MonoBehaviour
{
	// Components
	[SerializeField] private Camera m_PlayerCamera;
	[SerializeField] private Transform m_PlayerCameraLookAtPivot;
	[SerializeField] private CameraLookAt cameraLookAt;
	[SerializeField] private SmoothFollow m_SmoothFollow;
	[SerializeField] private Transform mic;

	// Variables
	private const float BLACK_PANEL_FADE_DURATION = 0.5f;

	private Color fadePanelColor = Color.black;

	/// <summary>
	/// Selects which of the two transforms Update leaves untouched during a cinematic, so that one
	/// can be driven elsewhere while the other animates.
	/// </summary>
	private CINEMTATIC_CAMERA_CONTROLLER_IGNORES cccIgnores;

	private Transform playerCamera;
	private Transform playerLookAt;

	public SmoothFollow smoothFollow { get { return m_SmoothFollow; } }

	public Camera PlayerCamera
	{
		get { return m_PlayerCamera; }
	}

	public Transform PlayerCameraLookAtPivot
	{
		get { return m_PlayerCameraLookAtPivot; }
	}

	/// <summary>
	/// Camera and look-at poses captured when a cinematic starts; StopCinematicCameraAnimation and
	/// the optional return leg go back to them.
	/// </summary>
	private Vector3 currentCameraPosition;
	private Vector3 currentCameraLookAtPosition;
	Vector3 sourceCameraPosition = new Vector3(0.0f, 0.0f, 0.0f);
	Vector3 targetCameraPosition = new Vector3(0.0f, 0.0f, 0.0f);
	Vector3 sourceCameraLookAtPosition = new Vector3(0.0f, 0.0f, 0.0f);
	Vector3 targetCameraLookAtPosition = new Vector3(0.0f, 0.0f, 0.0f);
	/// <summary>
	/// Start point for the look-at interpolation of the current leg, computed from the leg's source
	/// and target rather than taken directly from the source look-at.
	/// </summary>
	Vector3 projectedSourceCameraLookAtPosition = new Vector3(0.0f, 0.0f, 0.0f);

	private CinematicCameraController cinematicCameraController;
	private bool cinematicCameraEnable;

	private float playerCameraTimer;
	private float duration;
	/// <summary>
	/// Index in cameraLocations of the next location to move toward once the current leg finishes.
	/// </summary>
	private int cinematicCameraLocationIteration;

	private float originLookAtDamping;

	private float _x;

	// Camera Position Lock Flag
	private bool cameraRotation = true;

	private bool m_PreviousSmooth;
	#region Life Cycle
	private void Awake()
	{
		// Awake runs before any Start in the scene, so other components can reach this manager
		// through Engine during their own Start.
		Engine.SetCameraManager(this);
	}

	private void OnDestroy()
	{
	}

	private void Start()
	{
		// Every positioning method writes these two transforms, so they must be set before any
		// cinematic, parenting or Locate call.
		playerCamera = Engine.GetPlayerCamera().transform;
		playerLookAt = Engine.GetPlayerCameraLookAtPivot().transform;
		originLookAtDamping = m_SmoothFollow.Damping;
	}
	#endregion

	#region Camera Look At
	public void EnableCameraLookAt()
	{
		cameraLookAt.lookAtEnabled = true;
	}

	public void DisableCameraLookAt()
	{
		cameraLookAt.lookAtEnabled = false;
	}
	#endregion

	#region AudioListener Parenting
	private bool audioListenerParenting;
	private Transform audioListenerParent;

	public void ParentAudioListenerToTransform(Transform _transform)
	{
		audioListenerParent = _transform;
		audioListenerParenting = true;
	}

	public void DisableAudioListenerParenting()
	{
		audioListenerParenting = false;
		audioListenerParent = null;
		// Snaps the listener back to the camera pose; with parenting off,
		// AudioListenerParentingUpdate no longer moves it.
		mic.transform.position = Engine.GetPlayerCamera().transform.position;
		mic.transform.rotation = Engine.GetPlayerCamera().transform.rotation;
	}

	private void AudioListenerParentingUpdate()
	{
		// If the parent is destroyed while parenting is on, the listener stays where it was last
		// placed.
		if (audioListenerParenting && audioListenerParent != null)
		{
			mic.transform.position = audioListenerParent.position;
			mic.transform.rotation = audioListenerParent.rotation;
		}
	}
	#endregion

	#region Player Camera
	public void DisablePlayerCamera()
	{
		playerCamera.GetComponent<Camera>().enabled = false;
	}

	public void EnablePlayerCamera()
	{
		playerCamera.GetComponent<Camera>().enabled = true;
	}
	#endregion

	#region Camera Rotation
	public void LockRotation()
	{
	}

	public void UnlockRotation()
	{
	}

	public bool RotationState
	{
		get { return cameraRotation; }
		set
		{
			cameraRotation = value;
		}
	}

	public bool isCameraRotationLocked()
	{
		return !cameraRotation;
	}
	#endregion

	#region Camera Damp
	private void SetLookAtDamping(float damping)
	{
		// A zero damping turns smoothing off instead of storing 0, so Damping keeps its old value;
		// ResetLookAtDamping restores both the original damping and Smooth.
		if (Mathf.Approximately(damping, 0.0f))
		{
			m_SmoothFollow.Smooth = false;
		}
		else
		{
			m_SmoothFollow.Damping = damping;
		}
	}

	public void ResetLookAtDamping()
	{
		m_SmoothFollow.Damping = originLookAtDamping;
		m_SmoothFollow.Smooth = true;
	}
	#endregion

	#region Cinematic Camera
	public void SetCinematicCameraAnimationToEnd(CinematicCameraController ccc)
	{
		// The last location is read before stopping because StopCinematicCameraAnimation may first
		// restore the saved start pose, which is then overwritten here.
		CinematicCameraController.CameraLocation tmpCameraLocation = ccc.LastCameraLocation;
		StopCinematicCameraAnimation();
		if (tmpCameraLocation == null)
		{
			playerCamera.position = currentCameraPosition;
			playerLookAt.position = currentCameraLookAtPosition;
		}
		else
		{
			playerCamera.position = tmpCameraLocation.location.position;
			playerLookAt.position = tmpCameraLocation.lookAt.position;
		}
	}

	public void StartCinematicCameraAnimation(CinematicCameraController _cinematicCameraController)
	{
		StartCinematicCameraAnimation(_cinematicCameraController, CINEMTATIC_CAMERA_CONTROLLER_IGNORES.NOTHING);
	}

	public void StartCinematicCameraAnimation(CinematicCameraController _cinematicCameraController, CINEMTATIC_CAMERA_CONTROLLER_IGNORES _cccIgnores)
	{
		cinematicCameraController = _cinematicCameraController;

		cccIgnores = _cccIgnores;

		currentCameraPosition = playerCamera.position;
		currentCameraLookAtPosition = playerLookAt.position;

		// Without usingCurrentLocationAtBegin, the first leg runs from location 0 to location 1,
		// so at least two locations are needed; with it, the first leg starts from the current
		// pose and needs only one.
		if (!cinematicCameraController.usingCurrentLocationAtBegin)
		{
			sourceCameraPosition = cinematicCameraController.cameraLocations[0].location.position;
			sourceCameraLookAtPosition = cinematicCameraController.cameraLocations[0].lookAt.position;
			targetCameraPosition = cinematicCameraController.cameraLocations[1].location.position;
			targetCameraLookAtPosition = cinematicCameraController.cameraLocations[1].lookAt.position;
			duration = cinematicCameraController.cameraLocations[1].duration;
			cinematicCameraLocationIteration = 2;
		}
		else
		{
			sourceCameraPosition = playerCamera.position;
			sourceCameraLookAtPosition = playerLookAt.position;
			targetCameraPosition = cinematicCameraController.cameraLocations[0].location.position;
			targetCameraLookAtPosition = cinematicCameraController.cameraLocations[0].lookAt.position;
			duration = cinematicCameraController.cameraLocations[0].duration;
			cinematicCameraLocationIteration = 1;
		}

		// Projects the target look-at onto the line from camera to current look-at. Example:
		// camera (0,0,0), look-at (0,0,2), target look-at (3,0,5) gives (0,0,5), so the look-at
		// starts on the current view line at the target's depth. A negative dot means the
		// projection falls behind the camera, and the real look-at is used instead.
		projectedSourceCameraLookAtPosition = Vector3.Project(targetCameraLookAtPosition - sourceCameraPosition, sourceCameraLookAtPosition - sourceCameraPosition);

		projectedSourceCameraLookAtPosition = projectedSourceCameraLookAtPosition + sourceCameraPosition;

		if (Vector3.Dot(sourceCameraLookAtPosition - sourceCameraPosition, projectedSourceCameraLookAtPosition - sourceCameraPosition) < 0.0f)
		{
			projectedSourceCameraLookAtPosition = sourceCameraLookAtPosition;
		}

		playerCameraTimer = 0.0f;
		cinematicCameraEnable = true;
	}
	
	public float GetCinematicControllerTotalDuration()
	{
		if (cinematicCameraController != null)
		{
			return cinematicCameraController.duration;
		}
		return 0.0f;
	}

	public void StopCinematicCameraAnimation()
	{
		cinematicCameraEnable = false;

		// The controller reference is kept after stopping, so later calls such as Locate or
		// SetCinematicCameraAnimationToEnd repeat this restore using the last cinematic's saved
		// pose.
		if (cinematicCameraController != null && !cinematicCameraController.usingLastLocationAtEnd)
		{
			playerCamera.position = currentCameraPosition;
			playerLookAt.position = currentCameraLookAtPosition;
		}
	}

	private void Update()
	{

		if (cinematicCameraEnable)
		{
			playerCameraTimer += Time.deltaTime;
			// InverseLerp clamps to 0..1, so the value holds at 1 once the timer passes duration
			// and the transforms land exactly on the target.
			_x = Mathf.InverseLerp(0.0f, duration, playerCameraTimer);
			// Smoothstep 3x²−2x³ eases in and out with zero slope at both ends; x=0.25 gives
			// 0.15625 and x=0.5 gives 0.5.
			_x = Mathf.Pow(_x, 2.0f) * 3.0f - Mathf.Pow(_x, 3.0f) * 2.0f;
			if (cccIgnores != CINEMTATIC_CAMERA_CONTROLLER_IGNORES.POSITION)
			{
				playerCamera.position = Vector3.Lerp(sourceCameraPosition, targetCameraPosition, _x);
			}
			if (cccIgnores != CINEMTATIC_CAMERA_CONTROLLER_IGNORES.LOOKAT)
			{
				playerLookAt.position = Vector3.Lerp(projectedSourceCameraLookAtPosition, targetCameraLookAtPosition, _x);
			}

			// Each new leg starts from wherever the transforms are now, and the timer resets to 0,
			// dropping any time past duration.
			if (playerCameraTimer >= duration)
			{
				if (cinematicCameraLocationIteration < cinematicCameraController.cameraLocations.Length)
				{
					sourceCameraPosition = playerCamera.position;
					sourceCameraLookAtPosition = playerLookAt.position;
					targetCameraPosition = cinematicCameraController.cameraLocations[cinematicCameraLocationIteration].location.position;
					targetCameraLookAtPosition = cinematicCameraController.cameraLocations[cinematicCameraLocationIteration].lookAt.position;
					duration = cinematicCameraController.cameraLocations[cinematicCameraLocationIteration].duration;
					playerCameraTimer = 0.0f;
					cinematicCameraLocationIteration += 1;
				}
				else if (cinematicCameraController.usingCurrentLocationAtEnd && cinematicCameraLocationIteration == cinematicCameraController.cameraLocations.Length)
				{
					sourceCameraPosition = playerCamera.position;
					sourceCameraLookAtPosition = playerLookAt.position;
					targetCameraPosition = currentCameraPosition;
					targetCameraLookAtPosition = currentCameraLookAtPosition;
					duration = cinematicCameraController.currentLocationAtEndDuration;
					playerCameraTimer = 0.0f;
					cinematicCameraLocationIteration += 1;
				}
				else
				{
					// After stopping, the projection below is still computed but no longer read,
					// because cinematicCameraEnable is false.
					StopCinematicCameraAnimation();
				}

				projectedSourceCameraLookAtPosition = Vector3.Project(targetCameraLookAtPosition - sourceCameraPosition, sourceCameraLookAtPosition - sourceCameraPosition);

				projectedSourceCameraLookAtPosition = projectedSourceCameraLookAtPosition + sourceCameraPosition;

				if (Vector3.Dot(sourceCameraLookAtPosition - sourceCameraPosition, projectedSourceCameraLookAtPosition - sourceCameraPosition) < 0.0f)
				{
					projectedSourceCameraLookAtPosition = sourceCameraLookAtPosition;
				}
			}
		}

		// Runs every frame whether or not a cinematic is playing.
		AudioListenerParentingUpdate();
	}
	#endregion

	#region Camera Parenting
	private bool parentingEnabled;
	private Transform cameraParentingTransform;
	private Transform cameraLookAtParentingTransform;

	/// <summary>
	/// LateUpdate follows every Update in the frame, so parenting wins over cinematic positions
	/// written in Update.
	/// </summary>
	private void LateUpdate()
	{
		if (parentingEnabled)
		{
			if (cameraParentingTransform != null)
			{
				playerCamera.position = cameraParentingTransform.position;
			}
			if (cameraLookAtParentingTransform != null)
			{
				playerLookAt.position = cameraLookAtParentingTransform.position;
			}
		}
	}

	// Locate Camera
	public System.Collections.IEnumerator Locate(Transform location)
	{
		// Must be run with StartCoroutine. Damping is turned off so SmoothFollow does not ease
		// toward the new pose, the move happens at end of frame, and damping is restored one frame
		// later.
		StopCinematicCameraAnimation();

		SetLookAtDamping(0.0F);

		yield return new WaitForEndOfFrame();

		playerCamera.position = location.position;
		playerCamera.rotation = location.rotation;

		// Puts the look-at two units ahead along the location's forward axis.
		playerLookAt.position = location.position + (location.forward * 2.0F);

		yield return new WaitForEndOfFrame();

		ResetLookAtDamping();
	}

	/// <summary>
	/// A null argument keeps the previously set transform for that slot, and look-at damping is
	/// turned off only when a look-at parent is given.
	/// </summary>
	public void ParentingEnable(Transform _cameraParent, Transform _lookAtParent)
	{
		if (_cameraParent != null)
		{
			cameraParentingTransform = _cameraParent;
		}

		if (_lookAtParent != null)
		{
			SetLookAtDamping(0.0f);
			cameraLookAtParentingTransform = _lookAtParent;
		}
		parentingEnabled = true;
	}

	public void ParentingDisable()
	{
		parentingEnabled = false;
		// Restores the original damping and turns Smooth on even if only camera parenting was in
		// use.
		ResetLookAtDamping();
		cameraParentingTransform = null;
		cameraLookAtParentingTransform = null;
	}
	#endregion

	#region Fade
	public float GetBlackFadePanelDuration()
	{
		return BLACK_PANEL_FADE_DURATION;
	}

	public float FadeInBlack()
	{
		return Fade(1.0f, BLACK_PANEL_FADE_DURATION, Color.black);
	}

	public float FadeInBlack(float duration)
	{
		return Fade(1.0f, duration, Color.black);
	}
	public float FadeIn(Color color)
	{
		return Fade(1.0f, BLACK_PANEL_FADE_DURATION, color);
	}
	public float FadeIn(Color color, float duration)
	{
		return Fade(1.0f, duration, color);
	}
	public float FadeOut(float duration)
	{
		// FadeOut variants without a color use fadePanelColor, which stays black because it is
		// assigned only at its declaration.
		return Fade(0.0f, duration, fadePanelColor);
	}
	public float FadeOut()
	{
		return Fade(0.0f, BLACK_PANEL_FADE_DURATION, fadePanelColor);
	}
	public float FadeOut(Color color, float duration)
	{
		return Fade(0.0f, duration, color);
	}
	public float FadeOut(Color color)
	{
		return Fade(0.0f, BLACK_PANEL_FADE_DURATION, color);
	}

	public float FadeOutBlack()
	{
		return Fade(0.0f, BLACK_PANEL_FADE_DURATION, fadePanelColor);
	}

	/// <summary>
	/// FadeIn variants pass endValue 1 and FadeOut variants pass 0; the returned float is whatever
	/// FadePanel.Fade returns.
	/// </summary>
	public float Fade(float endValue, float duration, Color color)
	{
		return Brisatec.UI.FadePanel.Fade(endValue, duration, color);
	}
	#endregion

	#region Cinematic Mask
	public void CinematicMaskOpen(params CinematicParam[] cinematicParameters)
	{
		// Parameters are applied in order, so if both fast-forward options are given, the later
		// one takes effect.
		Engine.TransitionCommand(GameStateCommand.StartCinematic);
		MessageKit.post(Signals.SHOW_CINEMATIC_MASKS);
		for (int i = 0; i < cinematicParameters.Length; ++i)
		{
			switch (cinematicParameters[i])
			{
				case CinematicParam.FastForwardEnabled:
					FastForwardManager.EnableFastForward();
				break;
				case CinematicParam.FastForwardDisabled:
					FastForwardManager.DisableFastForward();
				break;
			}
		}
	}

	public void CinematicMaskClose()
	{
		// Hides the masks before returning the game state to play mode, the reverse of
		// CinematicMaskOpen.
		MessageKit.post(Signals.HIDE_CINEMATIC_MASKS);
		Engine.TransitionCommand(GameStateCommand.PlayMode);
	}
	#endregion


	private void RestoreSmooth()
	{
		m_SmoothFollow.Smooth = m_PreviousSmooth;
	}

	private void DisableSmooth()
	{
		Debug.Log("Disable smooth");
		// Saves the current flag so RestoreSmooth can put it back.
		m_PreviousSmooth = m_SmoothFollow.Smooth;
		m_SmoothFollow.Smooth = false;
	}
}
