/*
 * Manages the hot stones beside the hot tub. Start restores the scene from the saved taken flag:
 * either the emptied spot with the snow shown, or the looping tub sound and rising smoke. Using
 * the empty bucket on the stones runs GetStones, which swaps the empty bucket for the stones
 * bucket, then sets and saves the flag. Touch input stays off until that sequence ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class S25RedHotStonesBehaviour : InteractiveObjectBehaviour
{
	public GameObject stones;
	public ParticleSystem smokePS;
	public MeshRenderer snow;
	public GameObject water;
	public ColliderEnableBehaviour colliderEnable;
	public WELVEREX_AudioLayer hotTubAudioLayer;
	public WELVEREX_AudioLayer redHotStonesAudioLayer;

	void Start()
	{
		// When the stones are already taken, colliderEnable.Behave is called at load so that the
		// collider changes made by the pickup apply again.
		if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S25_RED_HOT_STONES_TAKEN)){
			GetComponent<Collider>().enabled = false;
			stones.SetActive(false);
			water.SetActive(false);
			snow.enabled = true;
			colliderEnable.Behave();
		}else{
			hotTubAudioLayer.Play(0.6f,true);
			snow.enabled = false;
			smokePS.Play();
		}
	}
	
	public override void Behave()
	{
		Engine.GetDialogBallon().Pop("D25_RED_HOT_STONES");
	}

	public override void InventoryItemInteractionBehave(INVENTORY_ITEM selectedItem)
	{
		if(selectedItem == INVENTORY_ITEM.BUCKET_EMPTY){
			Engine.SetTouchEnabled(false);
			StartCoroutine(GetStones());
		}
	}

	private IEnumerator GetStones()
	{
		stones.SetActive(false);
		smokePS.Stop();
		GetComponent<Collider>().enabled = false;
		redHotStonesAudioLayer.Play(0.7f,false);
		Engine.GetInventory().RemoveItem(INVENTORY_ITEM.BUCKET_EMPTY);
		// AddItem returns a delay in seconds, and the coroutine waits that long before the flag is
		// set, the game is saved and touch is turned back on.
		yield return new WaitForSeconds(Engine.GetInventory().AddItem(INVENTORY_ITEM.BUCKET_STONES));
		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S25_RED_HOT_STONES_TAKEN);
		IOManager.SaveGame();
		WELVEREX_GameAnalytics.SubmitGameProgress(WELVEREX_GameAnalytics.GAME_PROGRESS.Mountains_TakeHotStones);
		Engine.SetTouchEnabled(true);
	}
}
