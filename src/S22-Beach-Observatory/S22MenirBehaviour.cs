/*
 * Runs the menir stone puzzle. Tapping the stone does nothing, and only inventory items are
 * handled. Giving it the red fabric while the stone is still standing plays the cloth cutscene in
 * PlaceCloth, which ends with the bull attacking. StoneFall then drops the stone and resets the
 * bull and cloth while the screen is black. It also reports the achievement, stores
 * S22_STONE_FALLEN, saves, and gives touch back. Any other item, or any item once the stone has
 * fallen, is rejected. Start reapplies the fallen state when the scene loads.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S22-Beach-Observatory/S22MenirBehaviour")]
public class S22MenirBehaviour : InteractiveObjectBehaviour {
	public AnimationClip stoneFallAnimationClip;
	public AnimationClip fabricFallAnimationClip;
	public GameObject fabricObject;
	
	public S22BullBehaviour bullBehaviour;
	
	public CinematicCameraController cccStonePuzzle_1;
	public CinematicCameraController cccStonePuzzle_2;
	
	public ParticleSystem waterSplashPS;
	public AudioSource stoneFallAudioSource;
	private bool behaveIsDone = true;
	
	void Start () {
		fabricObject.SetActive(false);
		if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S22_STONE_FALLEN)){
			// The fall animation is jumped to its last frame, so a stone that fell in an earlier
			// session is shown already down.
			AnimationManager.SetAnimationToEndFrame(gameObject, stoneFallAnimationClip.name);
		}
	}
	
	public override void Behave(){
	}
	
	public override void InventoryItemInteractionBehave(INVENTORY_ITEM selectedItem){
	
		if(behaveIsDone){
			behaveIsDone = false;
			// Touch stays disabled until the item is rejected or, on success, until StoneFall
			// finishes. PlaceCloth itself never turns it back on.
			Engine.SetTouchEnabled(false);
			StartCoroutine (StoneInteractionWithItems(selectedItem));
		}
	}
	
	IEnumerator StoneInteractionWithItems(INVENTORY_ITEM selectedItem){
		
		if (selectedItem == INVENTORY_ITEM.RED_FABRIC && !Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S22_STONE_FALLEN)){
			/** RESET SELECTED ITEM**/
			Engine.GetInventory().ResetSelectedItem();
			// Not awaited. This coroutine ends at once, and behaveIsDone stays false until
			// StoneFall sets it.
			StartCoroutine(PlaceCloth());
		}		
		else{
			yield return StartCoroutine(Engine.GetInventory().RejectSelectedItem());
			behaveIsDone = true;
			Engine.SetTouchEnabled(true);
		}
	}
	
	public IEnumerator StoneFall(){
		
		stoneFallAudioSource.Play();
		AnimationManager.PlayAnimation(this.gameObject, stoneFallAnimationClip.name);
		
		yield return new WaitForSeconds(stoneFallAnimationClip.length);
		
		waterSplashPS.Play();
		yield return new WaitForSeconds(2.0f);
		
		// The bull and player are moved back and the cloth is hidden only while the screen is
		// fully black.
		yield return new WaitForSeconds(Engine.GetCameraManager().FadeInBlack());
		bullBehaviour.SetDefaultPosition();
		fabricObject.SetActive(false);
		yield return new WaitForSeconds(1f);
		
		yield return new WaitForSeconds(Engine.GetCameraManager().FadeOutBlack());
		
		// The flag is set and the game saved only after the whole sequence has played, so a save
		// during the animation still has the stone standing.
		WELVEREX_AchievementManager.ReportAchievementProgress(ACHIEVEMENT_ID.BEACH_STONE_PUZZLE);
		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S22_STONE_FALLEN);
		IOManager.SaveGame();
		
		Engine.GetCameraManager().CinematicMaskClose();
		behaveIsDone = true;
		Engine.SetTouchEnabled(true);
		
	}
	
	IEnumerator PlaceCloth () {
		Engine.GetCameraManager().CinematicMaskOpen();
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccStonePuzzle_1);
		
		yield return new WaitForSeconds(2f);
		
		fabricObject.SetActive(true);
		AnimationManager.PlayAnimation(fabricObject, fabricFallAnimationClip.name, 0.7f);
		yield return new WaitForSeconds(4f);
		
		bullBehaviour.LookAtCloth();
		yield return new WaitForSeconds(1f);

		yield return new WaitForSeconds(Engine.GetCameraManager().FadeInBlack());
		bullBehaviour.SetAttackPosition();
		// The camera switch and the bull's move to the attack position both happen under the black
		// screen.
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccStonePuzzle_2);
		yield return new WaitForSeconds(1f);
		
		yield return new WaitForSeconds(Engine.GetCameraManager().FadeOutBlack());
		
		yield return new WaitForSeconds(4f);
		// The sequence ends with the attack. Mask, touch and behaveIsDone are left to StoneFall to
		// restore.
		bullBehaviour.Attack();
		
	}
}
