/*
 * Lets the player take the red fabric once the hamster has been given to the creature. Before
 * that, and after the fabric is taken, tapping only makes the creature comment on the fabrics. The
 * saved S21_FABRIC_TAKEN flag also hides the fabric mesh when the scene starts.
 */
using UnityEngine;
using System.Collections;
using Brisatec;

/**
 * Es el comportamiento de los trapos
 */
public class S21FabricsBehaviour : InteractiveObjectBehaviour {

	public MeshRenderer redFabricMeshRenderer;
	public S21CreatureBehaviour solmBehaviour;
	public AudioClip takeFabricAudioClip;

	void Start () {
		if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S21_FABRIC_TAKEN)) {
			redFabricMeshRenderer.enabled = false;
		}
	}
	
	public override void Behave() {
		if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S21_FABRIC_TAKEN)) {
			solmBehaviour.AboutFabrics();
		}else {
			if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S21_HAMSTER_GIVEN_TO_SOLM)){
				Engine.SetTouchEnabled(false);
				StartCoroutine(GetRedFabric());
			}else {
				solmBehaviour.AboutFabrics();
			}
		}
	}

	private IEnumerator GetRedFabric() {
		WELVEREX_SoundFxManager.PlaySoundFx(takeFabricAudioClip, 0.5f);
		// The mesh is hidden at once, before waiting for the time AddItem returns.
		redFabricMeshRenderer.enabled = false;
		yield return new WaitForSeconds(Engine.GetInventory().AddItem(INVENTORY_ITEM.RED_FABRIC));

		//Guardo el estado
		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S21_FABRIC_TAKEN);
		IOManager.SaveGame();
		Engine.SetTouchEnabled(true);
	}
}
