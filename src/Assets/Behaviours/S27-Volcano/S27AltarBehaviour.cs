using UnityEngine;
using System.Collections;

/// ----------------------------------------------
/// <summary> Altar's behaviour. </summary>
/// ----------------------------------------------
[AddComponentMenu("Behaviours/S27-Volcano/S27AltarBehaviour")]
public class S27AltarBehaviour : InteractiveObjectBehaviour
{

	public ALTAR_TYPE altarType;
	public ALTAR_PART altarPart;
	public CinematicCameraController cccAltar;
	public CharacterMotionController pathAltar;
	public S27StoneBehaviour stoneBehaviour;
    public S27StoneBehaviour trustStoneBehaviour;
    public S27StoneBehaviour companionshipStoneBehaviour;
    public S27StoneBehaviour transitionStoneBehaviour;
	public InteractiveObjectBehaviour addStoneAfterBehaviour;
	public AudioSource altarAudioSource;
	public AudioClip placeStoneAudioClip;
	
	private bool behaveIsDone = true;
	
	/// ----------------------------------------------
	public enum ALTAR_TYPE { TRANSITION, TRUST, COMPANIONSHIP, OBSERVATORY }
	public enum ALTAR_PART { COLLIDER, STONE_PLACEHOLDER, LABEL, ALTAR }

	/// ----------------------------------------------
	/// <summary> Behave this instance. </summary>
	/// ----------------------------------------------
	public override void Behave() {	
		// Taps that arrive while an earlier interaction is still running are ignored. Every branch
		// sets the flag back once it finishes, and GoToAltar does so only at its end.
		if (behaveIsDone) {

			behaveIsDone = false;				
			
			// Only the collider part plays a cinematic. Touch is disabled here and turned back on
			// at the end of GoToAltar.
			if (altarPart == ALTAR_PART.COLLIDER) {
    			Engine.SetTouchEnabled(false);
			    StartCoroutine(GoToAltar());
			} else if (altarPart == ALTAR_PART.LABEL) {
				ExamineAltarLabel();
			} else if (altarPart == ALTAR_PART.ALTAR) {
				ExamineAltar();
			} else if (altarPart == ALTAR_PART.STONE_PLACEHOLDER) {
				ExamineAltarStonePlaceholder();	
			}
		}
	}

	/// --------------------------------------------
	/// <summary> What happens when this browable interacts with an object. </summary>
	/// <param name="selectedItem">Selected item ID</param> 
	/// --------------------------------------------
	public override void InventoryItemInteractionBehave(INVENTORY_ITEM selectedItem) {
		if (behaveIsDone) {
			// Items used on any other part are ignored, and behaveIsDone stays true, so the next
			// interaction is not blocked.
			if (altarPart == ALTAR_PART.STONE_PLACEHOLDER) {
				Engine.SetTouchEnabled(false);
				behaveIsDone = false;

				AddStoneToAltar(selectedItem);
			}
		}
	}

	/// --------------------------------------------
	/// <summary> Adds the stone to altar. </summary>
	/// <param name="stoneItem">Stone item.</param>
	/// --------------------------------------------
	void AddStoneToAltar (INVENTORY_ITEM stoneItem){
		
		altarAudioSource.PlayOneShot(placeStoneAudioClip);
		// The item always leaves the inventory, even one that matches no case below and so sets no
		// flag.
		Engine.GetInventory().RemoveItem(stoneItem);

		switch (stoneItem) {
			// those stones that you must collect in a certain order
			case INVENTORY_ITEM.STONE_1:
			case INVENTORY_ITEM.STONE_2:
			case INVENTORY_ITEM.STONE_3:
				stoneBehaviour.ShowStone();
				// The flag name is built from altarType, e.g. TRUST gives
				// "S27_TRUST_ALTAR_STONE_TAKEN". Enum.Parse throws if FLAG_STATE_ID lacks that
				// member. Clearing the flag makes S27StoneBehaviour.Start show the stone again on
				// the next load.
				Engine.GetGameObjectsState().UnsetState((FLAG_STATE_ID) System.Enum.Parse(typeof(FLAG_STATE_ID), "S27_"+altarType.ToString()+"_ALTAR_STONE_TAKEN"));
				break;
			// those 3 stones are defined by the altar roll they play
			case INVENTORY_ITEM.STONE_COMPANIONSHIP:
                companionshipStoneBehaviour.ShowStone();
                // On a COMPANIONSHIP altar this sets
                // S27_COMPANIONSHIP_ALTAR_COMPANIONSHIP_STONE_PLACED, one of the three flags
                // S27AltarPuzzleBehaviour.CheckSolution requires.
                Engine.GetGameObjectsState().SetState((FLAG_STATE_ID) System.Enum.Parse(typeof(FLAG_STATE_ID), "S27_"+altarType.ToString()+"_ALTAR_COMPANIONSHIP_STONE_PLACED"));                
                break;
            case INVENTORY_ITEM.STONE_TRANSITION:
                Engine.GetGameObjectsState().SetState((FLAG_STATE_ID) System.Enum.Parse(typeof(FLAG_STATE_ID), "S27_"+altarType.ToString()+"_ALTAR_TRANSITION_STONE_PLACED"));
                transitionStoneBehaviour.ShowStone();
                break;
            case INVENTORY_ITEM.STONE_TRUST:
                Engine.GetGameObjectsState().SetState((FLAG_STATE_ID) System.Enum.Parse(typeof(FLAG_STATE_ID), "S27_"+altarType.ToString()+"_ALTAR_TRUST_STONE_PLACED"));
                trustStoneBehaviour.ShowStone();
                break;
		}

		// flag that the player has put a token on the altar
		IOManager.SaveGame();

		// When a follow-up behaviour is set, touch stays disabled here and turning it back on is
		// left to that behaviour.
		if (addStoneAfterBehaviour == null) {
	        Engine.SetTouchEnabled(true);
		} else {
			addStoneAfterBehaviour.Behave();
		}
		
		// This runs right after the follow-up's Behave returns, not after any coroutine it starts.
		behaveIsDone = true;		
	}

	/// ----------------------------------------------
	/// <summary> Examines the altar. </summary>
	/// ----------------------------------------------
	void ExamineAltar() {
		Engine.GetDialogBallon().Pop("D27_ALTAR");
		behaveIsDone = true;
	}

	/// ----------------------------------------------
	/// <summary> Examines the altar stone placeholder. </summary>
	/// ----------------------------------------------
	void ExamineAltarStonePlaceholder() {
		Engine.GetDialogBallon().Pop("D27_ALTAR_STONE_PLACEHOLDER");
		behaveIsDone = true;
	}

	/// ----------------------------------------------
	/// <summary> Examines the altar label. </summary>
	/// ----------------------------------------------
	void ExamineAltarLabel() {
		// OBSERVATORY has no label text; it only releases the guard.
		switch (altarType) {
			case ALTAR_TYPE.COMPANIONSHIP:
				Engine.GetDialogBallon().Pop("D27_ALTAR_LABEL_COMPANIONSHIP");	
				break;
			case ALTAR_TYPE.TRANSITION:
				Engine.GetDialogBallon().Pop("D27_ALTAR_LABEL_TRANSITION");	
				break;
			case ALTAR_TYPE.TRUST:
				Engine.GetDialogBallon().Pop("D27_ALTAR_LABEL_TRUST");	
				break;
		}
		
		behaveIsDone = true;
	}
	
	
	/// ----------------------------------------------
	/// <summary> Run animations that link with the behavior. </summary>
	/// ----------------------------------------------
	IEnumerator GoToAltar() {
		// Run animated GUI
		Engine.GetCameraManager().CinematicMaskOpen();

	    // Fade out
		yield return new WaitForSeconds(Engine.GetCameraManager().FadeInBlack());
		// Cinematic position
    	yield return StartCoroutine(Engine.GetCameraManager().Locate(cccAltar.cameraLocations[0].location));
		
		// Run cinematic
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccAltar);

        // pathAltar is optional; without it only the camera moves.
        if (pathAltar != null) {
			Engine.GetCharacterMotor().Move(pathAltar);
        }

		// Fade In
	    Engine.GetCameraManager().FadeOutBlack();	
		
		// Wait for animation or action end
		yield return new WaitForSeconds(Engine.GetCameraManager().GetCinematicControllerTotalDuration());
			
		// Close the animated GUI
		Engine.SetTouchEnabled(true);
		
		Engine.GetCameraManager().CinematicMaskClose();
		
        behaveIsDone = true;
	}
}
