/*
 * Lets the player pick up the empty bucket once. It hides itself at load if the saved flag says
 * the bucket is taken; otherwise a tap hides the mesh at once, adds the item, saves the flag and
 * then deactivates the object.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S26-Snow Mountain/S26BucketBehaviour")]
public class S26BucketBehaviour : InteractiveObjectBehaviour
{
	public WELVEREX_AudioLayer takeBucketAudioLayer;
	private MeshRenderer thisMeshRenderer;

	bool behaveIsDone = true;

	private void Start(){
	if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S26_BUCKET_TAKEN)){
		gameObject.SetActive(false);
		} else {
		thisMeshRenderer = GetComponent<MeshRenderer>();
		}
	}

	public override void Behave()
	{
		if(behaveIsDone)
		{
			Engine.SetTouchEnabled(false);
			StartCoroutine(GetBucket());
		}
	}
	
	private IEnumerator GetBucket()
	{
		// The mesh is hidden first so the bucket vanishes at once, while the GameObject stays
		// active until the last line. Deactivating it earlier would stop this coroutine before the
		// flag is saved.
		thisMeshRenderer.enabled = false;

		takeBucketAudioLayer.Play();
		yield return new WaitForSeconds(Engine.GetInventory().AddItem(INVENTORY_ITEM.BUCKET_EMPTY));
		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S26_BUCKET_TAKEN);
		IOManager.SaveGame();
		WELVEREX_GameAnalytics.SubmitGameProgress(WELVEREX_GameAnalytics.GAME_PROGRESS.Mountains_TakeBucket);
		Engine.SetTouchEnabled(true);
		gameObject.SetActive(false);
	}
}
