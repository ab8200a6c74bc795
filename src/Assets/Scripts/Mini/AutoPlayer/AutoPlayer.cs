/*
 * Replays scripted player actions from a list of action files. EnterAutoPlay loads the first file
 * and starts AutoPlayLoop. On each tick the loop runs the action at actionIndex, but only while
 * touch input is enabled, then advances and loads the next file when a list ends. When no file is
 * left it either starts again from the first file or calls ExitAutoPlay. Escape, ExitAutoPlay or a
 * missing object clears autoPlayEnabled, which ends the loop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace AldeMex {
	public class AutoPlayer : MonoBehaviour {
		
		//PUBLIC FIELDS
		public string[] actionFileNames;
		public float fetchActionTimeInterval = 1.0f;
		public bool autoLoop;
		public bool fetchActionEveryFrame;
		public float cameraRotateSpeed = 0.3f;
		public Transform cameraLookAtPivot;
		public TransformLerpAnimation cameraLookAtLerpAnim;
		public int actionIndex;
		public int actionFileIndex;
		
		//PRIVATE FIELDS
		private List<PlayerAction> playerActionsList;
		private bool autoPlayEnabled;
		private PlayerAction currentAction;
		private GameObject selectedObject;
		private InteractiveObject selectedBehaviour;
		private float cameraRotateDuration;
		private SCENE scene;



		//METHODS
		private void Start () {
			// Keeps the player alive across the scene changes that GO_TO_LEVEL and RESTORE_GAME
			// actions trigger.
			DontDestroyOnLoad(transform);
		}

		public void EnterAutoPlay() {
			actionFileIndex = 0;
			// If the first file is missing or fails to load, auto play never starts.
			if (!LoadNextActionFile()) {
				return;
			}
			autoPlayEnabled = true;
			StartCoroutine(AutoPlayLoop());
		}

		/// <summary>
		/// Returns false when actionFileIndex is past the last name or the loader returns null. On
		/// success it points actionFileIndex at the next name and actionIndex at the first action.
		/// </summary>
		private bool LoadNextActionFile() {
			if (actionFileIndex >= actionFileNames.Length) {
				Debug.Log("===== NO MORE ACTION FILE =====");
				return false;
			}
			Debug.Log("AUTO_PALYER :: LOADING : " + actionFileNames[actionFileIndex]);
			playerActionsList = AutoPlayerIO.LoadActionFile(actionFileNames[actionFileIndex]);
			
			if (playerActionsList == null) {
				Debug.Log("===== ERROR LOADING ACTION FILE =====");
				return false;
			}
			actionFileIndex += 1;
			actionIndex = 0;
			return true;
		}

		public void ExitAutoPlay() {
			autoPlayEnabled = false;
			StartCoroutine(StopAutoPlayLoop());
		}

		/// <summary>
		/// Polls every fetchActionTimeInterval until touch input is enabled again, then only logs.
		/// AutoPlayLoop itself ends when it next checks autoPlayEnabled.
		/// </summary>
		private IEnumerator StopAutoPlayLoop () {
			//wait to cameraRotation ends

			while (!Engine.IsTouchEnabled()) {
				yield return new WaitForSeconds(fetchActionTimeInterval);
			}
			
			Debug.Log("===== EXIT AUTO PLAYER =====");
		}

		//Main loop
		private IEnumerator AutoPlayLoop () {
			
			Debug.Log("===== ENTER AUTO PLAYER =====");
			while (autoPlayEnabled) {
				// While touch is disabled the loop treats the game as busy, so the same action
				// waits for a later tick instead of running.
				if (Engine.IsTouchEnabled()) {
					currentAction = playerActionsList[actionIndex];
					switch (currentAction.action) {
						case PLAYER_ACTION_TYPE.CALL_BEHAVIOUR:
							Debug.Log("AUTO_PALYER :: CALL BEHAVIOUR : " + currentAction.stringValue);
							CallInteractiveObjectBehaviour(currentAction);
							break;
						case PLAYER_ACTION_TYPE.GO_TO_LEVEL:
							Debug.Log("AUTO_PALYER :: GO TO LEVEL : " + currentAction.levelValue);
							Engine.GetTaskManager().GoToLevel(currentAction.levelValue);							
							break;
						case PLAYER_ACTION_TYPE.OPEN_INVENTORY:
							Debug.Log("AUTO_PALYER :: OPEN INVENTORY");
							Engine.GetInventory().ToggleInventory();
							break;
						case PLAYER_ACTION_TYPE.ROTATE_CAMERA:
							Debug.Log("AUTO_PALYER :: ROTATE CAMERA");
							yield return StartCoroutine(RotateCamera(currentAction.vectorValue));
							break;
						case PLAYER_ACTION_TYPE.WAIT_FOR_SECONDS:
							Debug.Log("AUTO_PALYER :: WAIT FOR SECONDS : " + currentAction.floatValue);
							yield return new WaitForSeconds(currentAction.floatValue);
							break;
						case PLAYER_ACTION_TYPE.RESTORE_GAME:
							Debug.Log("AUTO_PALYER :: RESTORE GAME : " + currentAction.stringValue);
							scene = RestoreGameFromFile.RestoreGame(currentAction.levelValue, currentAction.stringValue);
							Engine.GetSceneManager().ChangeScene(scene, LOCATION.DEFAULT_LOCATION, true);
							break;
					}
					actionIndex += 1;
					//load next file
					if (actionIndex == playerActionsList.Count && !LoadNextActionFile()) {
						if (autoLoop) {
							actionIndex = 0;
							actionFileIndex = 0;
							LoadNextActionFile();
						} else {
							ExitAutoPlay();
						}
					}
				}

				if (fetchActionEveryFrame) {
					yield return new WaitForEndOfFrame();
				} else {
					yield return new WaitForSeconds(fetchActionTimeInterval);
				}
			}
		}

		//ACTIONS
		private IEnumerator RotateCamera (Vector3 lookAtPosition) {
			// Duration grows with distance: speed 0.3 and a target 10 units from the pivot give 3
			// seconds. The loop yields on this, so the next action waits for the turn to finish.
			cameraRotateDuration = cameraRotateSpeed * (Vector3.Distance(lookAtPosition, cameraLookAtPivot.position));
			cameraLookAtLerpAnim.Lerp(lookAtPosition, cameraRotateDuration, cameraLookAtPivot);
			yield return new WaitForSeconds(cameraRotateDuration);
		}

		private void CallInteractiveObjectBehaviour(PlayerAction playerAction) {
			// Objects are found by name and the first match is used; a missing object or missing
			// component ends auto play.
			selectedObject = GameObject.Find(playerAction.stringValue);
			if (selectedObject == null) {
				Debug.LogError("AUTO_PALYER :: object not found : " + playerAction.stringValue);
				ExitAutoPlay();
				return;
			}
			selectedBehaviour = selectedObject.GetComponent<InteractiveObject>();
			if (selectedBehaviour == null) {
				Debug.LogError("AUTO_PALYER :: InteractiveObject component missing : " + playerAction.stringValue);
				ExitAutoPlay();
				return;
			}
			selectedBehaviour.Behave();
		}

		void Update () {
			if (autoPlayEnabled && Input.GetKeyUp("escape")) {
				ExitAutoPlay();
			}
		}

		void OnGUI () {
			if (autoPlayEnabled) {
			}
		}
	}
}
