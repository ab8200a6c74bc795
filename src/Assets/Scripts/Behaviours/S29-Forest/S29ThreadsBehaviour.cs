/*
 * Shows the threads pickup only after the caterpillar transition and before the threads are taken.
 * A tap hides it, adds THREADS to the inventory, saves the taken flag and restores touch.
 * ShowThreads lets other code reveal it during the scene.
 */
using UnityEngine;
using System.Collections;

public class S29ThreadsBehaviour : InteractiveObjectBehaviour {
	public AudioClip takeThreadsAudioClip;

	private bool behaveIsDone = true;

	void Awake(){
		gameObject.SetActive(false);

		if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S29_CATERPILLAR_TRANSITION_DONE) && !Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S29_THREADS_TAKEN)){
			gameObject.SetActive(true);
		}
	}
	
	public override void Behave(){
		if (behaveIsDone){
			Engine.SetTouchEnabled(false);
			behaveIsDone = false;
			StartCoroutine(TakeThreads());
		}
	}

	private IEnumerator TakeThreads(){
		GetComponent<MeshRenderer>().enabled = false;
		GetComponent<Collider>().enabled = false;

		WELVEREX_SoundFxManager.PlaySoundFx(takeThreadsAudioClip, 0.6f);
		// AddItem returns a duration, and the coroutine waits that long before saving.
		yield return new WaitForSeconds(Engine.GetInventory().AddItem(INVENTORY_ITEM.THREADS));

		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S29_THREADS_TAKEN);
		IOManager.SaveGame();

		Engine.SetTouchEnabled(true);
		behaveIsDone = true;
	}

	public void ShowThreads(){
		gameObject.SetActive(true);
	}
}
