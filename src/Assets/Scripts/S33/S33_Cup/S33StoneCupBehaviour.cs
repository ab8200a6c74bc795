/*
 * Handles taking the stone cup. One tap hides the cup and its liquid, adds the liquid-filled cup
 * to the inventory and runs a cinematic. During the cinematic the hidden stone and then the secret
 * passage animate, and finally the taken flag is set and the game saved. On later loads that flag
 * makes the cup object inactive from the start.
 */
using UnityEngine;
using System.Collections;

public class S33StoneCupBehaviour : InteractiveObjectBehaviour {
	public CinematicCameraController cccGetStoneCup;
	
	/// <summary>
	/// Stops a second tap from starting another coroutine. It is never set back to true, so the
	/// pickup runs at most once per scene load.
	/// </summary>
	bool behaveIsDone=true;
	
	public S33SecretPassageBehaviour secretPassageBehaviour;
	public S33HiddenStoneBehaviour hiddenStoneBehaviour;
	public AudioSource getStoneAudioSource;
	public MeshRenderer liquidMeshRenderer;

	// Use this for initialization
	void Start(){
		if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S33_STONE_CUP_TAKEN)){
			gameObject.SetActive(false);
		}
	}
	
	public override void Behave(){
		if(behaveIsDone){
			behaveIsDone=false;
			StartCoroutine(GetStoneCup());
		}
	}
	
	IEnumerator GetStoneCup(){
		
		Engine.SetTouchEnabled(false);

		GetComponent<MeshRenderer>().enabled=false;
		liquidMeshRenderer.enabled=false;
		GetComponent<Collider>().enabled=false;
		
		getStoneAudioSource.Play();
		Engine.GetInventory().AddItem(INVENTORY_ITEM.STONE_CUP_LIQUID);
		
		Engine.GetCameraManager().CinematicMaskOpen();
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccGetStoneCup);
		
		// Each wait uses the duration returned by the other behaviour, so the passage starts
		// opening only after the stone has finished hiding.
		yield return new WaitForSeconds(hiddenStoneBehaviour.HideStone());
		
		yield return new WaitForSeconds(secretPassageBehaviour.RevealPassage());
		
		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S33_STONE_CUP_TAKEN);
		IOManager.SaveGame();
		
		Engine.SetTouchEnabled(true);
		Engine.GetCameraManager().CinematicMaskClose();
	}
	
	
}
