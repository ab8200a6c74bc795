/*
 * Controls the ice block that blocks the cave. Start moves it to its melted position and turns off
 * both colliders when the saved flag is set. Using the stones bucket on it plays the melt
 * cinematic, slides the block away, gives back the empty bucket, then sets and saves the melted
 * flag.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S26-Snow Mountain/S26IceBlockBehaviour")]
public class S26IceBlockBehaviour : InteractiveObjectBehaviour
{
	public CinematicCameraController cccMeltIce;
	public TransformLerpAnimation iceBlockLerp;
	public Transform meltIceBlockLocation;
	public ParticleSystem smokePS;
	public Collider caveCollider;
	public WELVEREX_AudioLayer meltIceBlockAudioLayer;

	private void Start()
	{
		// Restoring the melted state at load disables both this collider and caveCollider, exactly
		// as the end of MeltIceBlock does.
		if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S26_ICE_BLOCK_MELTED)){
			transform.position = meltIceBlockLocation.position;
			GetComponent<Collider>().enabled = false;
			caveCollider.enabled = false;
		}
	}
	
	public override void Behave()
	{
		Engine.GetDialogBallon().Pop("D26_ICE_BLOCK_CAVE");
	}

	public override void InventoryItemInteractionBehave(INVENTORY_ITEM selectedItem)
	{
		if(selectedItem == INVENTORY_ITEM.BUCKET_STONES){
			Engine.SetTouchEnabled(false);
			StartCoroutine(MeltIceBlock());
		}
	}
	
	private IEnumerator MeltIceBlock()
	{
		Engine.GetInventory().RemoveItem(INVENTORY_ITEM.BUCKET_STONES);
		// The empty bucket is added straight away, and the delay AddItem returns is not awaited
		// here, unlike the pickup scripts.
		Engine.GetInventory().AddItem(INVENTORY_ITEM.BUCKET_EMPTY);
		Engine.GetCameraManager().CinematicMaskOpen();
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccMeltIce);
		meltIceBlockAudioLayer.Play(1);
		smokePS.Play();
		yield return new WaitForSeconds(1);
		iceBlockLerp.Lerp(meltIceBlockLocation,2);
		yield return new WaitForSeconds(1);
		smokePS.Stop();
		// Together with the two one-second waits, the total wait equals the camera animation's
		// duration. For example, a 6 s animation gives 1 + 1 + 4 = 6 s before the colliders turn
		// off.
		yield return new WaitForSeconds(cccMeltIce.duration - 2);
		GetComponent<Collider>().enabled = false;
		caveCollider.enabled = false;
		WELVEREX_AchievementManager.ReportAchievementProgress(ACHIEVEMENT_ID.ICE_BLOCK);
		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S26_ICE_BLOCK_MELTED);
		IOManager.SaveGame();
		WELVEREX_GameAnalytics.SubmitGameProgress(WELVEREX_GameAnalytics.GAME_PROGRESS.Mountains_IceBlockPuzzle);
		 Engine.SetTouchEnabled(true);
		Engine.GetCameraManager().CinematicMaskClose();
	}
}
