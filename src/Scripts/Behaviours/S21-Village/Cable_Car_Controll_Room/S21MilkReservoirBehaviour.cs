/*
 * Keeps the cable car reservoir's milk level as five exclusive quarter flags, S21_MILK_VOLUME_0
 * (empty) to S21_MILK_VOLUME_4 (full), and shows it by scaling a mesh's Y axis. SetMilkFlagState
 * writes those flags. UseMilk, which the cable car calls with 1 or 2, and EmptyReservoir lower the
 * level, while FillWithMilk raises it straight to full. Item uses run as coroutines guarded by
 * behaveIsDone.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S21-Village/Cable Car Controll Room/S21MilkReservoirBehaviour")]
public class S21MilkReservoirBehaviour : InteractiveObjectBehaviour
{
	public TransformLerpAnimation 	scaleLerpAnimation;
	public AudioSource 				fillAudioSource;
	
	/// <summary>
	/// False while an item coroutine runs; InventoryItemInteractionBehave ignores further items
	/// until it is set back.
	/// </summary>
	private bool behaveIsDone = true;

	#region Unity Callbacks

	void Start()
	{
		// Restores the saved level as Y scales 0.01, 0.25, 0.5, 0.75 and 1, so empty uses 0.01
		// rather than zero. With no volume flag set, the scene's scale is kept.
		if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S21_MILK_VOLUME_0))
		{
			scaleLerpAnimation.transform.localScale = new Vector3(1.0f, 0.01f, 1.0f);
		}
		else if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S21_MILK_VOLUME_1))
		{
			scaleLerpAnimation.transform.localScale = new Vector3(1.0f, 0.25f,  1.0f);
		}
		else if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S21_MILK_VOLUME_2))
		{
			scaleLerpAnimation.transform.localScale = new Vector3(1.0f, 0.50f,  1.0f);
		}
		else if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S21_MILK_VOLUME_3))
		{
			scaleLerpAnimation.transform.localScale = new Vector3(1.0f, 0.75f,  1.0f);
		}
		else if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S21_MILK_VOLUME_4))
		{
			scaleLerpAnimation.transform.localScale = Vector3.one;
		}
	}

	#endregion

	#region Public Methods

	/// <summary>
	/// Removes quantity quarters when the level covers them, changing flags only and not the mesh.
	/// Example: at level 3, UseMilk(2) sets level 1 and returns true. Level 1 with 2, level 0, or
	/// any quantity other than 1 or 2 shows the no-milk text and returns false with flags
	/// unchanged.
	/// </summary>
	public static bool UseMilk(int quantity)
	{
		if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S21_MILK_VOLUME_1) && quantity == 1)
		{
			SetMilkFlagState(0);
			return true;
		}

		if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S21_MILK_VOLUME_2))
		{
			if(quantity == 1)
			{
				SetMilkFlagState(1);
				return true;
			}
			else if(quantity == 2)
			{
				SetMilkFlagState(0);
				return true;
			}
		}

		if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S21_MILK_VOLUME_3))
		{
			if(quantity == 1)
			{
				SetMilkFlagState(2);
				return true;
			}
			else if(quantity == 2)
			{
				SetMilkFlagState(1);
				return true;
			}
		}

		if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S21_MILK_VOLUME_4))
		{
			if(quantity == 1)
			{
				SetMilkFlagState(3);
				return true;
			}
			else 
			if(quantity == 2)
			{
				SetMilkFlagState(2);
				return true;
			}
		}

		Engine.GetDialogBallon().PopGenericExamine("GLOBAL_CABLE_CAR_NO_MILK");
		return false;
	}

	#endregion

	#region InteractiveObject Behaviour

	public override void Behave()
	{
		// Until the cheese machine has been used the reservoir is described as unknown; afterwards
		// the line names the quarter level.
		if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S21_CHEESE_MACHINE_USED) == false)
		{
			Engine.GetDialogBallon().Pop("D21_LIQUID_RESERVOIR_EXAMINE_UNKNOWN");
		}
		else
		{
			if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S21_MILK_VOLUME_0))
			{
				Engine.GetDialogBallon().Pop("D21_LIQUID_RESERVOIR_EXAMINE_EMPTY");
			}
			else if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S21_MILK_VOLUME_1))
			{
				Engine.GetDialogBallon().Pop("D21_LIQUID_RESERVOIR_EXAMINE_1_QUARTERS");
			}
			else if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S21_MILK_VOLUME_2))
			{
				Engine.GetDialogBallon().Pop("D21_LIQUID_RESERVOIR_EXAMINE_2_QUARTERS");
			}
			else if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S21_MILK_VOLUME_3))
			{
				Engine.GetDialogBallon().Pop("D21_LIQUID_RESERVOIR_EXAMINE_3_QUARTERS");
			}
			else if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S21_MILK_VOLUME_4))
			{
				Engine.GetDialogBallon().Pop("D21_LIQUID_RESERVOIR_EXAMINE_FULL");
			}
		}
	}

	public override void InventoryItemInteractionBehave(INVENTORY_ITEM selectedItem)
	{
		if(behaveIsDone == false) return;

		if(selectedItem == INVENTORY_ITEM.BOTTLE_EMPTY)
		{
			behaveIsDone = false;
			StartCoroutine(UsedWithEmptyBottle());

		}
		else if(selectedItem == INVENTORY_ITEM.BOTTLE_MILK)
		{
			behaveIsDone = false;
			StartCoroutine(FillWithMilk());
		}
	}

	#endregion
	#region Public methods

	/// <summary>
	/// Steps down one quarter from level 4 or 3 and lerps to the matching scale. From any other
	/// level the target Y is 0.01 and no flag changes. Waiting the full duration lets a caller that
	/// yields on this coroutine resume after the animation.
	/// </summary>
	public IEnumerator EmptyReservoir(float duration)
	{
		float newScale = 0.01f;

		if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S21_MILK_VOLUME_4))
		{
			newScale = 0.75f;
			SetMilkFlagState(3);
		}
		else if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S21_MILK_VOLUME_3))
		{
			newScale = 0.5f;
			SetMilkFlagState(2);
		}

		scaleLerpAnimation.Lerp(scaleLerpAnimation.transform.localScale, new Vector3(1.0f, newScale,  1.0f), duration);
		yield return new WaitForSeconds(duration);
	}
	
	#endregion

	private IEnumerator FillWithMilk()
	{
		// A full reservoir returns the milk bottle, and the guard is released after the reject
		// coroutine ends.
		if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S21_MILK_VOLUME_4))
		{
			// is already full
			Engine.GetDialogBallon().Pop("D21_LIQUID_RESERVOIR_EXAMINE_FULL");
			yield return StartCoroutine(Engine.GetInventory().RejectSelectedItem());
			behaveIsDone = true;

		}
		else
		{
			// The bottle swap happens at once, then the fill is timed by the fill sound's clip
			// length. Any level below full jumps to level 4.
			Engine.GetInventory().RemoveItem(INVENTORY_ITEM.BOTTLE_MILK);
			Engine.GetInventory().AddItem(INVENTORY_ITEM.BOTTLE_EMPTY);

			fillAudioSource.Play();
			scaleLerpAnimation.Lerp(scaleLerpAnimation.transform.localScale, Vector3.one, fillAudioSource.clip.length);
			yield return new WaitForSeconds(fillAudioSource.clip.length);
			
			SetMilkFlagState(4);

			// Activate the "POUR MILK IN RESERVOIR" hintbook task
			Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S21_POUR_MILK_IN_RESERVOIR_HINT);
			IOManager.SaveGame();
			behaveIsDone = true;
		}
	}
	
	/// <summary>
	/// Clears all five flags before setting one, so only one level remains set. Indexes outside 0
	/// to 4 hit the default case and mean empty, e.g. 5 sets S21_MILK_VOLUME_0.
	/// </summary>
	public static void SetMilkFlagState(int milkIndex)
	{
		Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S21_MILK_VOLUME_0);
		Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S21_MILK_VOLUME_1);
		Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S21_MILK_VOLUME_2);
		Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S21_MILK_VOLUME_3);
		Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S21_MILK_VOLUME_4);
		switch(milkIndex)
		{
		default:
		case 0:
			Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S21_MILK_VOLUME_0);
			break;
		case 1:
			Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S21_MILK_VOLUME_1);
			break;
		case 2:
			Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S21_MILK_VOLUME_2);
			break;
		case 3:
			Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S21_MILK_VOLUME_3);
			break;
		case 4:
			Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S21_MILK_VOLUME_4);
			break;
		}
	}

	private IEnumerator UsedWithEmptyBottle()
	{
		Engine.GetDialogBallon().Pop("D21_LIQUID_RESERVOIR_USED_WITH_EMPTY_BOTTLE");
		yield return StartCoroutine(Engine.GetInventory().RejectSelectedItem());
		behaveIsDone = true;
	}
}
