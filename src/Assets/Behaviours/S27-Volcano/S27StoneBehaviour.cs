using UnityEngine;
using System.Collections;

/// ----------------------------------------------
/// <summary> Browable's stone behaviour. </summary>
/// ----------------------------------------------
[AddComponentMenu("Behaviours/S27-Volcano/S27StoneBehaviour")]
public class S27StoneBehaviour : InteractiveObjectBehaviour
{
    /// <summary>
    /// STONE marks the numbered stones; TRANSITION, TRUST and COMPANIONSHIP mark the role stones.
    /// </summary>
    public ALTAR_STONE_TYPE stoneType;
	public Collider placeholderCollider;
	public InteractiveObjectBehaviour afterGetStoneBehaviour;
	public FadeMeshFX glowMeshFX;
	public AudioSource altarAudioSource;
	public AudioClip getStoneAudioClip;

	private MeshRenderer thisMeshRenderer;
	/// <summary>
	/// altarType is the altar this stone sits on. It defaults to TRUST, and flag names are built
	/// from it.
	/// </summary>
	public ALTAR_STONE_TYPE altarType = ALTAR_STONE_TYPE.TRUST;
	private Collider thisCollider;
    private bool behaveIsDone = true;


	/// ----------------------------------------------
	public enum ALTAR_STONE_TYPE { STONE, TRANSITION, TRUST, COMPANIONSHIP, OBSERVATORY } 

	/// ----------------------------------------------
	/// <summary> Initializes this instance. </summary>
	/// ----------------------------------------------
	void Start () {		

		thisMeshRenderer = GetComponent<MeshRenderer>();
        thisCollider = GetComponent<Collider>();

		// A numbered stone is shown first and hidden only if its taken flag is set. Hiding it also
		// turns on the placeholder collider.
		if (stoneType == ALTAR_STONE_TYPE.STONE) {
			//  Locate each STONE in its placeholder if is not on inventory

			// las 3 piedras
			ShowStone();
			// For example, altarType COMPANIONSHIP reads "S27_COMPANIONSHIP_ALTAR_STONE_TAKEN".
			// Enum.Parse throws if the member does not exist.
			if (Engine.GetGameObjectsState().GetState((FLAG_STATE_ID) System.Enum.Parse(typeof(FLAG_STATE_ID), "S27_"+altarType.ToString()+"_ALTAR_STONE_TAKEN"))) {
				HideStone();
			}
		} else {
			// Role stones are never hidden here. They are shown only if the placed flag is set,
			// and that flag is checked one frame after Start.
			StartCoroutine(Init());
		}
	}

	/// ----------------------------------------------
	/// <summary> Init the stone depending of the status flags. </summary>
	/// ----------------------------------------------
	IEnumerator Init(){
        yield return new WaitForEndOfFrame();
		// locate stones on specific altars if they have been placed there
		if (Engine.GetGameObjectsState().GetState((FLAG_STATE_ID) System.Enum.Parse(typeof(FLAG_STATE_ID), "S27_"+altarType.ToString()+"_ALTAR_"+stoneType.ToString()+"_STONE_PLACED")) ) {
			ShowStone();
		}
	}

	/// ----------------------------------------------
	/// <summary> Behave this instance. </summary>
	/// ----------------------------------------------
	public override void Behave() {

        
        if (behaveIsDone) {
            behaveIsDone = false;
            
            // stones coloured differently can't be taken away
            if (stoneType != ALTAR_STONE_TYPE.STONE && altarType != ALTAR_STONE_TYPE.OBSERVATORY && stoneType == altarType) {           
                // last_altar_piece
                Engine.GetDialogBallon().Pop("D27_ALTAR_STONE_CANNOT_REMOVE");
                // No coroutine runs on this branch, so the guard is released at once.
                behaveIsDone = true;
            } else {
	            Engine.SetTouchEnabled(false);
                StartCoroutine(GetStone());
            }
        }
	}


	/// ----------------------------------------------
	/// <summary> Hides the stone. Show the collider for InventoryPlaceholderBehaviour. </summary>
	/// ----------------------------------------------
	public void HideStone() {
        
		// hide stone
		thisMeshRenderer.enabled = false;
        // The stone's collider and the placeholder collider are always opposite. While the stone
        // is hidden, the placeholder takes the tap for placing an item.
        thisCollider.enabled = false;
		placeholderCollider.enabled = true;
		if (glowMeshFX != null) {
			glowMeshFX.HideInstantly();			
		}
	}

	/// ----------------------------------------------
	/// <summary> Shows the stone. </summary>
	/// ----------------------------------------------
	public void ShowStone() {
		
		// show stone
		thisMeshRenderer.enabled = true;
        thisCollider.enabled = true;
		placeholderCollider.enabled = false;
		if (glowMeshFX != null) {
            glowMeshFX.ShowInstantly(0.3372549f);
		}
	}

	/// ----------------------------------------------
	/// <summary> Retieves the stone. </summary>
	/// ----------------------------------------------
	IEnumerator GetStone() {

		altarAudioSource.PlayOneShot(getStoneAudioClip);

		// Hide stone and show a collider to add it again if necesary
		HideStone();

		// The stone of the Altar Observatory is different from the main 3 stone altares
		// touching it you get one of those 3 stones if you don't have yet
		if (stoneType == ALTAR_STONE_TYPE.STONE) {
			// try first it has to be 1 then 2 then 3.
			if (!Engine.GetInventory().IsItemExists(INVENTORY_ITEM.STONE_1)) {
				// AddItem returns a duration, and the coroutine waits that long before continuing.
				yield return new WaitForSeconds(Engine.GetInventory().AddItem(INVENTORY_ITEM.STONE_1));
			} else if (!Engine.GetInventory().IsItemExists(INVENTORY_ITEM.STONE_2)) {
				yield return new WaitForSeconds(Engine.GetInventory().AddItem(INVENTORY_ITEM.STONE_2));
			} else if (!Engine.GetInventory().IsItemExists(INVENTORY_ITEM.STONE_3)) {
				yield return new WaitForSeconds(Engine.GetInventory().AddItem(INVENTORY_ITEM.STONE_3));
			}
			
			// flag that the player has taken the rune. different flags for each altar
			if (altarType == ALTAR_STONE_TYPE.TRANSITION ) {
				Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S27_TRANSITION_ALTAR_STONE_TAKEN);	
			} else if (altarType == ALTAR_STONE_TYPE.COMPANIONSHIP) {
				Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S27_COMPANIONSHIP_ALTAR_STONE_TAKEN);	
			} else if ( altarType == ALTAR_STONE_TYPE.TRUST ){
				Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S27_TRUST_ALTAR_STONE_TAKEN);	
			} 
		}

        // This sits outside the STONE branch, so taking any stone from the observatory altar sets
        // this flag.
        if (altarType == ALTAR_STONE_TYPE.OBSERVATORY) {
            Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S27_OBSERVATORY_ALTAR_STONE_TAKEN);
        }

        if (stoneType == ALTAR_STONE_TYPE.COMPANIONSHIP) {
            yield return new WaitForSeconds(Engine.GetInventory().AddItem(INVENTORY_ITEM.STONE_COMPANIONSHIP));       

			// The stone may have been placed on any of the four altars, so all four of its placed
			// flags are cleared now that it is back in the inventory.
			Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S27_COMPANIONSHIP_ALTAR_COMPANIONSHIP_STONE_PLACED);
			Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S27_TRANSITION_ALTAR_COMPANIONSHIP_STONE_PLACED);
			Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S27_TRUST_ALTAR_COMPANIONSHIP_STONE_PLACED);
            Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S27_OBSERVATORY_ALTAR_COMPANIONSHIP_STONE_PLACED);
        }

        if (stoneType == ALTAR_STONE_TYPE.TRANSITION) {
            yield return new WaitForSeconds(Engine.GetInventory().AddItem(INVENTORY_ITEM.STONE_TRANSITION));       
			Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S27_COMPANIONSHIP_ALTAR_TRANSITION_STONE_PLACED);
			Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S27_TRANSITION_ALTAR_TRANSITION_STONE_PLACED);
			Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S27_TRUST_ALTAR_TRANSITION_STONE_PLACED);
            Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S27_OBSERVATORY_ALTAR_TRANSITION_STONE_PLACED);
        }

        if (stoneType == ALTAR_STONE_TYPE.TRUST) {
            yield return new WaitForSeconds(Engine.GetInventory().AddItem(INVENTORY_ITEM.STONE_TRUST));   
			Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S27_COMPANIONSHIP_ALTAR_TRUST_STONE_PLACED);
			Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S27_TRANSITION_ALTAR_TRUST_STONE_PLACED);
			Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S27_TRUST_ALTAR_TRUST_STONE_PLACED);
            Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S27_OBSERVATORY_ALTAR_TRUST_STONE_PLACED);
 		}

		// This is set on every take, whatever the stone's type, and saved right after.
		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S27_AN_ALTAR_STONE_TAKEN);
        // flag that the player can send the stones back to the vorlac stars (next Scene BackToStars)
        IOManager.SaveGame ();
		
		// When a follow-up behaviour is set, turning touch back on is left to it.
		if (afterGetStoneBehaviour == null) {
            Engine.SetTouchEnabled(true);
		} else {
			afterGetStoneBehaviour.Behave();
		}

        behaveIsDone = true;
	}
}
