/*
 * Shows a dialogue balloon on the GUI camera's plane, anchored to a 3D pivot projected through a
 * scene camera. Every Pop overload ends in the four-argument Pop, which, like PopGenericExamine,
 * hides any current balloon, picks and places a pivot by dialogue type, starts PopAnimate to fill
 * the text and enable the visuals, and returns a suggested show time. While the balloon is shown,
 * Update re-projects it each frame and hides it after MAX_DURATION or on the space key. The
 * interaction point used to place examine balloons arrives through a MessageKit observer
 * registered in Start.
 */
using UnityEngine;
using Prime31.MessageKit;
using TMPro;
using System.Collections;
using Brisatec.Framework;

public class DialogBalloon : MonoBehaviour
{
	[SerializeField]
	private GameObject canvasObject;
	[SerializeField]
	private GameObject ballonSimple;
	[SerializeField]
	private GameObject ballonFull;
	[SerializeField]
	private TextMeshProUGUI textMeshProUGUI;
	public MeshRenderer sphere_1;
	public MeshRenderer sphere_2;
	public MeshRenderer sphere_3;
	public MeshRenderer sphereBlack_3;
	public Transform playerDialogueBalloonPivot;
	public Transform genericDialogueBalloonPivot;
	public Transform cameraDialogueBallonPivot;
	public TouchRecognition touchRecognition;
	public Collider[] colliders;
	public AudioSource cameraRotateFxAudioSource;
	public AudioClip cameraRotateFxAudioClip;

	/// <summary>
	/// Start fills only entries 0 and 1, and Hide reads only those two.
	/// </summary>
	private MeshRenderer[] dialogueBalloonMeshRenderer = new MeshRenderer[3];

	private Transform dialogueBalloonPivot;

	/// <summary>
	/// Starts true so the Hide call in Start runs its body and switches every visual off.
	/// </summary>
	private bool isPoped = true;

	private bool behaveIsDone = true;

	private bool cameraFocusOnPivot = true;

	private bool autoHideEnabled = true;

	private DIALOGUE_TYPE dialogueType;

	private const float MAX_DURATION = 7.0f;

	private const float MAX_PIVOT_POSITION_Y = 0.5F;

	private const float MAX_CAMERA_PLAYER_DISTANCE = 10.0F;

	private const float DEFAULT_CHARACTER_SIZE = 0.19F;

	private Camera _camera;

	private Vector3 dialogueBallonScreenPoint;

	private Vector3 dialogueBallonGUICameraWorldPoint;

	/// <summary>
	/// The balloon always keeps this z taken in Start; only x and y follow the pivot.
	/// </summary>
	private float dialogueBallonPivotPositionZ;

	/// <summary>
	/// Counts down every frame even while hidden; PopAnimate resets it to MAX_DURATION.
	/// </summary>
	private float hideTimer;

	private float pivotPositionY;

	private float _x;
	private float _y;

	private float suggestedShowDuration;

	private Vector3 m_interactionWorldPoint;

	private void Start()
	{
		// Listens on message id 10; OnDestroy removes the same delegate so no callback outlives
		// this object.
		MessageKit<Vector3>.addObserver(10, setInteractionWorldPoint);
		dialogueBallonPivotPositionZ = transform.position.z;
		dialogueBalloonMeshRenderer[0] = sphere_1.transform.GetChild(0).GetComponent<MeshRenderer>();
		dialogueBalloonMeshRenderer[1] = sphere_2.transform.GetChild(0).GetComponent<MeshRenderer>();
		Hide();
	}

	private void OnDestroy()
	{
		MessageKit<Vector3>.removeObserver(10, setInteractionWorldPoint);
	}

	private void setInteractionWorldPoint(Vector3 point)
	{
		m_interactionWorldPoint = point;
	}

	public void AutoHideEnable()
	{
		autoHideEnabled = true;
	}

	public void AutoHideDisable()
	{
		autoHideEnabled = false;
	}

	public float Pop(string dialogueId)
	{
		return Pop(dialogueId, playerDialogueBalloonPivot, Engine.GetPlayerCamera(), true);
	}

	public float Pop(string dialogueId, bool _cameraFocusOnPivot)
	{
		return Pop(dialogueId, playerDialogueBalloonPivot, Engine.GetPlayerCamera(), _cameraFocusOnPivot);
	}

	public float Pop(string dialogueId, Camera _camera, bool _cameraFocusOnPivot = true)
	{
		return Pop(dialogueId, playerDialogueBalloonPivot, _camera, _cameraFocusOnPivot);
	}
	
	public float Pop(string dialogueId, Transform pivot)
	{
		return Pop(dialogueId, pivot, Engine.GetPlayerCamera(), true);
	}

	public float Pop(string dialogueId, Transform pivot, bool _cameraFocusOnPivot)
	{
		return Pop(dialogueId, pivot, Engine.GetPlayerCamera(), _cameraFocusOnPivot);
	}

	public float PopGenericExamine(string dialogueId)
	{
		return PopGenericExamine(dialogueId, Engine.GetPlayerCamera());
	}

	public float PopGenericExamine(string dialogueId, Camera _camera)
	{
		Hide();
		if (behaveIsDone)
		{
			dialogueType = DIALOGUE_TYPE.EXAMINE;

			behaveIsDone = false;

			cameraFocusOnPivot = false;

			this._camera = _camera;

			dialogueBalloonPivot = genericDialogueBalloonPivot;

			// Places the generic pivot five units straight ahead of the camera, centering the
			// balloon on screen.
			dialogueBalloonPivot.position = _camera.transform.position + _camera.transform.forward * 5.0f;

			DialogBalloonPositionUpdate();

			StartCoroutine(PopAnimate(dialogueId));

			return SuggestedShowDuration(dialogueId);
		}
		return 0.0f;
	}

	public float Pop(string dialogueId, Transform pivot, Camera _camera, bool _cameraFocusOnPivot)
	{
		Hide();
		if (behaveIsDone)
		{
			// CONVERSATION balloons follow the caller's pivot; every other type uses the generic
			// pivot at the last interaction point, and EXAMINE also turns camera focus off.
			dialogueType = Language.DialogueType(dialogueId);

			behaveIsDone = false;

			cameraFocusOnPivot = _cameraFocusOnPivot;

			this._camera = _camera;

			switch (dialogueType)
			{
				case DIALOGUE_TYPE.CONVERSATION:
					dialogueBalloonPivot = pivot;
					break;
				case DIALOGUE_TYPE.EXAMINE:
					cameraFocusOnPivot = false;
					dialogueBalloonPivot = genericDialogueBalloonPivot;
					// This runs after _camera is assigned, which it needs; its distance term reads
					// the generic pivot's position from before this assignment.
					dialogueBalloonPivot.position = NormalizeExaminePivotWorldPosition(m_interactionWorldPoint);
					break;
				default:
					dialogueBalloonPivot = genericDialogueBalloonPivot;
					dialogueBalloonPivot.position = NormalizeExaminePivotWorldPosition(m_interactionWorldPoint);
					break;
			}

			DialogBalloonPositionUpdate();

			StartCoroutine(PopAnimate(dialogueId));

			return SuggestedShowDuration(dialogueId);
		}
		return 0.0f;
	}

	public float SuggestedShowDuration(string dialogueId)
	{
		// Text length over 80 characters, capped at 1, maps onto 2 to MAX_DURATION seconds; a
		// 40-character text gives 0.5 and 4.5 seconds, and anything from 80 characters up gives 7.
		suggestedShowDuration = Mathf.Min(Mathf.InverseLerp(0.0f, 80.0f, Language.T(dialogueId).Length), 1.0f);

		return Mathf.Lerp(2.0f, MAX_DURATION, suggestedShowDuration);
	}

	private IEnumerator PopAnimate(string dialogueId)
	{
		// Auto-hide uses the full MAX_DURATION, not the suggested duration returned by Pop.
		hideTimer = MAX_DURATION;

		isPoped = true;

		if (cameraFocusOnPivot)
		{
			// Volume scales with the turn angle, so 90° plays at 0.35; turns under one degree play
			// no sound.
			float _angle = Vector3.Angle(Engine.GetPlayerCameraLookAtPivot().position - Engine.GetPlayerCamera().transform.position, dialogueBalloonPivot.position - Engine.GetPlayerCamera().transform.position);
			if (_angle > 1f)
			{
				cameraRotateFxAudioSource.PlayOneShot(cameraRotateFxAudioClip, _angle / 180f * 0.7f);
			}
			Engine.GetPlayerCameraLookAtPivot().position = dialogueBalloonPivot.position;
		}

		textMeshProUGUI.text = Language.T(dialogueId);

		// Types other than CONVERSATION and EXAMINE activate the canvas with neither balloon
		// shape.
		ballonFull.SetActive(dialogueType == DIALOGUE_TYPE.CONVERSATION);

		ballonSimple.SetActive(dialogueType == DIALOGUE_TYPE.EXAMINE);

		canvasObject.SetActive(true);

		// Needs at least four colliders; only entries 2 and 3 are turned on here, while Hide turns
		// all four off.
		colliders[2].enabled = true;

		colliders[3].enabled = true;

		yield return null;

		// Set one frame after the pop; Hide also resets it.
		behaveIsDone = true;
	}

	public void Hide()
	{
		if (isPoped)
		{
			// Cancels a PopAnimate still waiting on its frame.
			StopAllCoroutines();

			canvasObject.SetActive(false);

			sphere_1.enabled = false;

			dialogueBalloonMeshRenderer[0].enabled = false;

			sphere_2.enabled = false;

			dialogueBalloonMeshRenderer[1].enabled = false;

			sphere_3.enabled = false;

			sphereBlack_3.enabled = false;

			colliders[0].enabled = false;
			
			colliders[1].enabled = false;

			colliders[2].enabled = false;

			colliders[3].enabled = false;

			isPoped = false;

			behaveIsDone = true;
		}
	}

	private void Update()
	{
		hideTimer -= Time.deltaTime;

		if (isPoped)
		{
			DialogBalloonPositionUpdate();
		}

		if (isPoped && hideTimer <= 0.0f && autoHideEnabled)
		{
			Hide();
		}

		// Space dismisses the balloon only when touch is enabled and the player is not in the
		// in-game UI mode.
		if (Engine.IsTouchEnabled() && Input.GetKeyDown(KeyCode.Space))
		{
			if (PlayerInteractivityManager.PlayerInteractivityMode == PlayerInteractivityMode.InGameUI)
			{
				return;
			}

			if (isPoped)
			{
				Hide();
			}
		}
	}

	private void DialogBalloonPositionUpdate()
	{
		// Updates only while the pivot is in front of the camera; behind it, the balloon keeps its
		// last position.
		if (Vector3.Dot(_camera.transform.forward, (dialogueBalloonPivot.position - _camera.transform.position).normalized) > 0.0f)
		{
			dialogueBallonScreenPoint = _camera.WorldToScreenPoint(dialogueBalloonPivot.position);

			dialogueBallonGUICameraWorldPoint = Engine.GetGUICamera().ScreenToWorldPoint(dialogueBallonScreenPoint);

			// The upward offset grows with distance: 5 units gives 0.25, and Lerp's clamp caps it
			// at 0.5 from 10 units on.
			pivotPositionY = Mathf.Lerp(0.0F, MAX_PIVOT_POSITION_Y, Vector3.Distance(_camera.transform.position, dialogueBalloonPivot.position) / MAX_CAMERA_PLAYER_DISTANCE);

			this._x = dialogueBallonGUICameraWorldPoint.x;
			this._y = dialogueBallonGUICameraWorldPoint.y;

			transform.position = new Vector3(_x, _y + pivotPositionY, dialogueBallonPivotPositionZ);
		}
	}

	/// <summary>
	/// Round-trips a world point from the scene camera to the GUI camera's world, clamps it for
	/// EXAMINE, adds the offset, then maps it back. The GUI camera's screen depth is reused as the
	/// depth in front of _camera.
	/// </summary>
	private Vector3 NormalizeExaminePivotWorldPosition(Vector3 position)
	{
		dialogueBallonScreenPoint = _camera.WorldToScreenPoint(position);

		dialogueBallonGUICameraWorldPoint = Engine.GetGUICamera().ScreenToWorldPoint(dialogueBallonScreenPoint);
		
		pivotPositionY = Mathf.Lerp(0.0F, MAX_PIVOT_POSITION_Y, Vector3.Distance(_camera.transform.position, dialogueBalloonPivot.position) / MAX_CAMERA_PLAYER_DISTANCE);
		
		_x = dialogueBallonGUICameraWorldPoint.x;

		_y = dialogueBallonGUICameraWorldPoint.y;

		if (dialogueType == DIALOGUE_TYPE.EXAMINE)
		{
			// Keeps EXAMINE balloons inside a fixed rectangle in GUI camera world units.
			_x = Mathf.Clamp(_x, -16.00f, 6.0f);
			_y = Mathf.Clamp(_y, -210.0f, -196.5f);
		}

		dialogueBallonScreenPoint = Engine.GetGUICamera().WorldToScreenPoint(new Vector3(_x, _y + pivotPositionY, dialogueBallonPivotPositionZ));
		return _camera.ScreenToWorldPoint(dialogueBallonScreenPoint);
	}
}
