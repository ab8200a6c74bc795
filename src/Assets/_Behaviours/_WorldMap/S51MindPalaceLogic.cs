/*
 * Runs the mind palace puzzle. Start gives each dream object a back-reference to this logic.
 * EvaluateStep takes the chosen object, applies the door-area rules, then the plant rules, then
 * plays the next chord. Most rules show the neighbouring choices, hide others and turn touch back
 * on after TRAVEL_DURATION. The S30_KEY_TAKEN flag, set by the music box, picks the door variant
 * and decides whether the door opens the plant area. The last plant starts the tree-of-life
 * cinematic.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S51-Mind Palace/S51MindPalaceLogic")]

public class S51MindPalaceLogic : MonoBehaviour {
	
	public S51ObjectBehaviour menir,bed,musicBox, cliffTree,smokestack,doorClosed,doorOpened;
	public Collider musicBoxCollider,closedDoorCollider;
	public GameObject ghostSceneDoor;
	/// <summary>
	/// The plant rules index 0 to 7, so at least eight entries are needed.
	/// </summary>
	public S51ObjectBehaviour[] plants;
	public FadeMeshFX treeFadeMeshFX;
	public S52TreeOfLifeBehaviour treeOfLifeBehaviour;
	public S51MusicLogic musicLogic;
	
	private readonly float TRAVEL_DURATION = 3.0f;
	
	void  Start (){
		menir.mindPalaceLogic = this;
		bed.mindPalaceLogic = this;
		musicBox.mindPalaceLogic = this;
		cliffTree.mindPalaceLogic = this;
		smokestack.mindPalaceLogic = this;
		doorClosed.mindPalaceLogic = this;
		doorOpened.mindPalaceLogic = this;
		foreach(S51ObjectBehaviour _s51ObjectBehaviour in plants){
			_s51ObjectBehaviour.mindPalaceLogic = this;}
		
		treeFadeMeshFX.HideInstantly();
	}
	
	public void EvaluateStep(S51ObjectBehaviour dreamObjectBehaviour){
		// Both switches run for every object, but each handles only its own DREAM_OBJECT values
		// and ignores the rest.
		DoorMindPalaceSceneEvaluation(dreamObjectBehaviour);
		TreeMindPalaceSceneEvaluation(dreamObjectBehaviour);
		musicLogic.PlayChord(dreamObjectBehaviour.dreamObject);
	}
	
	private void TreeMindPalaceSceneEvaluation(S51ObjectBehaviour dreamObjectBehaviour){
		// Each plant case hides the chosen plant, shows its neighbours as the next choices and
		// hides others. For example, PLANT_3 shows 0, 2 and 4 and hides 1 and 5.
		switch(dreamObjectBehaviour.dreamObject){
			case WELVEREX.MindPalace.DREAM_OBJECT.PLANT_0:
				dreamObjectBehaviour.HideTargetObject();
				plants[1].ShowObject();
				plants[3].ShowObject();
				plants[5].ShowObject();
				plants[2].HideObject();
				plants[4].HideObject();
				plants[6].HideObject();
				StartCoroutine(DefaultExit());		
				break;
			
				case WELVEREX.MindPalace.DREAM_OBJECT.PLANT_1:
				dreamObjectBehaviour.HideTargetObject();
				plants[0].ShowObject();
				plants[2].ShowObject();
				plants[3].HideObject();
				plants[5].HideObject();
				StartCoroutine(DefaultExit());		
				break;
				
				case WELVEREX.MindPalace.DREAM_OBJECT.PLANT_2:
				dreamObjectBehaviour.HideTargetObject();
				plants[1].ShowObject();
				plants[3].ShowObject();
				plants[0].HideObject();
				plants[4].HideObject();
				StartCoroutine(DefaultExit());		
				break;
				
				case WELVEREX.MindPalace.DREAM_OBJECT.PLANT_3:
				dreamObjectBehaviour.HideTargetObject();
				plants[0].ShowObject();
				plants[2].ShowObject();
				plants[4].ShowObject();
				plants[1].HideObject();
				plants[5].HideObject();
				StartCoroutine(DefaultExit());		
				break;
				
				case WELVEREX.MindPalace.DREAM_OBJECT.PLANT_4:
				dreamObjectBehaviour.HideTargetObject();
				plants[3].ShowObject();
				plants[5].ShowObject();
				plants[0].HideObject();
				plants[2].HideObject();
				plants[6].HideObject();
				StartCoroutine(DefaultExit());		
				break;
				
				case WELVEREX.MindPalace.DREAM_OBJECT.PLANT_5:
				dreamObjectBehaviour.HideTargetObject();
				plants[0].ShowObject();
				plants[4].ShowObject();
				plants[6].ShowObject();
				plants[1].HideObject();
				plants[3].HideObject();
				plants[7].HideObject();
				StartCoroutine(DefaultExit());		
				break;
				
				case WELVEREX.MindPalace.DREAM_OBJECT.PLANT_6:
				dreamObjectBehaviour.HideTargetObject();
				plants[5].ShowObject();
				plants[7].ShowObject();
				plants[0].HideObject();
				plants[4].HideObject();
				StartCoroutine(DefaultExit());		
				break;
				
				case WELVEREX.MindPalace.DREAM_OBJECT.PLANT_7:
				dreamObjectBehaviour.HideTargetObject();
				plants[6].ShowObject();
				plants[5].HideObject();
				// The last plant skips DefaultExit, so touch is not turned back on here. The
				// tree-of-life cinematic follows instead.
				StartCoroutine(FindTreeOfLife());
				break;
			
		}
	}
	
	private IEnumerator FindTreeOfLife(){
		yield return new WaitForSeconds(2);
		// Fades the tree in to alpha 0.7 over 2 s and starts the cinematic without waiting.
		treeFadeMeshFX.FadeToAlpha(2,0.7f);
		StartCoroutine(treeOfLifeBehaviour.TreeOfLifeCinematic());
	}
	
	private void DoorMindPalaceSceneEvaluation(S51ObjectBehaviour dreamObjectBehaviour){
		switch(dreamObjectBehaviour.dreamObject){
			case WELVEREX.MindPalace.DREAM_OBJECT.MENIR:
				dreamObjectBehaviour.HideTargetObject();
				bed.ShowObject();
				cliffTree.ShowObject();
				musicBox.HideObject();
				smokestack.HideObject();
				StartCoroutine(DefaultExit());		
				break;
			
			case WELVEREX.MindPalace.DREAM_OBJECT.BED:
				dreamObjectBehaviour.HideTargetObject();
				musicBox.ShowObject();
				menir.ShowObject();
				cliffTree.HideObject();
				StartCoroutine(DefaultExit());
				break;
				
			case WELVEREX.MindPalace.DREAM_OBJECT.MUSIC_BOX:
				// This case does not hide the music box itself. It disables its collider instead.
				bed.ShowObject();
				menir.HideObject();
				musicBoxCollider.enabled = false;
				StartCoroutine(DefaultExit());
				break;
				
			case WELVEREX.MindPalace.DREAM_OBJECT.CLIFF_TREE:
				dreamObjectBehaviour.HideTargetObject();
				menir.ShowObject();
				smokestack.ShowObject();
				bed.HideObject();
				// Only the door variant that matches the key flag is hidden. The smokestack case
				// shows that same variant again.
				if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S30_KEY_TAKEN)){
					doorOpened.HideObject();
				}else{
					doorClosed.HideObject();
				}
				StartCoroutine(DefaultExit());
				break;
				
			case WELVEREX.MindPalace.DREAM_OBJECT.SMOKESTACK:
				dreamObjectBehaviour.HideTargetObject();
				cliffTree.ShowObject();
				menir.HideObject();
				if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S30_KEY_TAKEN)){
					doorOpened.ShowObject();
				}else{
					doorClosed.ShowObject();
				}
				StartCoroutine(DefaultExit());
				break;
				
			case WELVEREX.MindPalace.DREAM_OBJECT.DOOR:
				cliffTree.HideObject();
				// With the key, the door leads into the plant area. Without it, the smokestack
				// returns and the closed door's collider is turned off.
				if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S30_KEY_TAKEN)){
					dreamObjectBehaviour.HideTargetObject();
					StartCoroutine(GoToTreeMindPalaceScene());
				}else{
					smokestack.ShowObject();
					closedDoorCollider.enabled = false;
					StartCoroutine(DefaultExit());
				}
				break;
		}
	}
	
	/// <summary>
	/// Turns touch back on once the travel time has passed.
	/// </summary>
	private IEnumerator DefaultExit(){
		yield return new WaitForSeconds(TRAVEL_DURATION);
		Engine.SetTouchEnabled(true);
	}
	
	private IEnumerator GoToTreeMindPalaceScene(){
		// Shows plants 1, 3 and 5 as the first choices, the same set PLANT_0 shows.
		plants[1].ShowObject();
		plants[3].ShowObject();
		plants[5].ShowObject();
		yield return new WaitForSeconds(TRAVEL_DURATION);
		// The ghost door is deactivated and destroyed only after the travel wait.
		ghostSceneDoor.SetActive(false);
		DestroyObject(ghostSceneDoor);
		Engine.SetTouchEnabled(true);
	}
}
