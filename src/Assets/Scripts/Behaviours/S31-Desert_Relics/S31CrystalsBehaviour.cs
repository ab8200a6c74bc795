/*
 * Tapping the crystals adds CRYSTALS to the inventory once and saves the taken flag; later taps
 * only pop D31_NO_MORE_CRYSTALS.
 */
using System.Collections;
using Brisatec.U3D;
using UnityEngine;

[AddComponentMenu ("Behaviours/S31-Desert Relics/S31CrystalsBehaviour")]
public class S31CrystalsBehaviour : InteractiveObjectBehaviour {
	public AudioClip getCrystalsAudioClip;

	bool behaveIsDone = true;
	
	public override void Behave(){
		if (behaveIsDone){
			behaveIsDone = false;
			if (!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S31_CRYSTALS_TAKEN)){
				StartCoroutine(GetCrystals());
			}
			else{
				Engine.GetDialogBallon().Pop("D31_NO_MORE_CRYSTALS");
				// Reset at once because the dialogue path starts no coroutine to do it; touch is
				// not disabled on either path.
				behaveIsDone = true;
			}
		}
	}

	IEnumerator GetCrystals(){		
		WELVEREX_SoundFxManager.PlaySoundFx(getCrystalsAudioClip, 0.8f);
		yield return new WaitForSeconds(Engine.GetInventory().AddItem(INVENTORY_ITEM.CRYSTALS));

		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S31_CRYSTALS_TAKEN);
		IOManager.SaveGame();		

		behaveIsDone = true;
	}
}
