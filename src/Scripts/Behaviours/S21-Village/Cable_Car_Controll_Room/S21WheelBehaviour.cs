/*
 * Lets the player put the hamster into the control room wheel and drives the wheel's running
 * visuals. Placing the hamster sets S21_HAMSTER_IN_WHEEL, which the cable car checks before any
 * trip. RotateWheel starts the sound, the hamster's run cycle, every gear and the rope scroll
 * together.
 */
using UnityEngine;

[AddComponentMenu("Behaviours/S21-Village/Cable Car Controll Room/S21WheelBehaviour")]
public class S21WheelBehaviour : InteractiveObjectBehaviour
{
	public S21HamsterBehaviour 	hamsterBehvaiour;
	public AutoRotate[] 		autoRotateGears;
	public TextureScroll		engineRopeScroll;
	public WELVEREX_AudioLayer		wheelAudioLayer;
	
	private bool behaveIsDone = true;

	#region InteractiveObject Behaviour

	public override void Behave()
	{
		if(behaveIsDone == false) return;

		if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S21_CABLE_CAR_USED))
		{
			Engine.GetDialogBallon().Pop("D21_WHEEL_EXAMINE_KNOWN");
		}
		else
		{
			Engine.GetDialogBallon().Pop("D21_WHEEL_EXAMINE_UNKNOWN");
		}
	}

	public override void InventoryItemInteractionBehave(INVENTORY_ITEM selectedItem)
	{
		if(behaveIsDone == false) return;

		// The guard is cleared before branching; both branches restore it within this call since
		// neither waits.
		behaveIsDone = false;
		if(selectedItem == INVENTORY_ITEM.HAMSTER)
		{
			AddHamsterInWheel();
		}
		else
		{
			StartCoroutine(Engine.GetInventory().RejectSelectedItem());
			behaveIsDone = true;
		}
	}

	#endregion
	/************************************************************************/
	/* PUBLIC METHODS														*/
	/************************************************************************/

	public void RotateWheel()
	{
		wheelAudioLayer.Play();
		hamsterBehvaiour.Run();
		foreach(AutoRotate autoRotate in autoRotateGears)
		{
			autoRotate.StartRotating();
		}
		
		engineRopeScroll.scroll = true;
	}

	private void AddHamsterInWheel()
	{
		// Removes the item, moves the visible hamster to the wheel and saves the flag at once.
		Engine.GetInventory().RemoveItem(INVENTORY_ITEM.HAMSTER);
		hamsterBehvaiour.ShowHamsterInWheel();
		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S21_HAMSTER_IN_WHEEL);
		IOManager.SaveGame();

		behaveIsDone = true;
	}
}
