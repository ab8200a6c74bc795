/*
 * Turns any inventory item used on the bamboo fence into the flute-cutting cutscene. The cutscene
 * runs the saw's Cut coroutine, puts the flute in the inventory, saves the game and reports an
 * achievement. Once the flute flag is set, later items are rejected. Touch input stays off until
 * either branch ends.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S12-Cliff/S12BambooFenchBehaviour")]
[RequireComponent(typeof(InteractiveObject))]
public class S12BambooFenchBehaviour : InteractiveObjectBehaviour 
{
	public GameObject flute;

	public CinematicCameraController cccCutFlute;

	public AudioClip takeFluteAudioClip;

	public S12SawBehaviour sawBehaviour;

	private bool behaveIsDone = true;

	private const string SAW_OBJECT_NAME = "saw-cliff";

	public override void Behave ()
	{
		Engine.GetDialogBallon().Pop("D12_BAMBOO_FENCH_EXAMINE");
	}

	/// <summary>
	/// The selected item is never checked, so any item starts the sequence; behaveIsDone blocks a
	/// second run while one is in progress.
	/// </summary>
	public override void InventoryItemInteractionBehave(INVENTORY_ITEM selectedItem)
	{
		if (behaveIsDone)
		{
			Engine.SetTouchEnabled(false);

			behaveIsDone = false;
			StartCoroutine(CutAndTakeFlute());
		}
	}

	private IEnumerator CutAndTakeFlute()
	{
		// With the flute already taken, the item is only rejected, but touch is still re-enabled
		// below.
		if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_FLUTE_TAKEN))
		{
			yield return StartCoroutine(Engine.GetInventory().RejectSelectedItem());
		}
		else
		{
			Engine.GetInventory().ResetSelectedItem();

			Engine.GetCameraManager().CinematicMaskOpen();
			Engine.GetCameraManager().StartCinematicCameraAnimation(cccCutFlute);

			// The saw renames its own object to this name in its Start, so the lookup needs that
			// to have run first.
			sawBehaviour = GameObject.Find(SAW_OBJECT_NAME).GetComponent<S12SawBehaviour>();
			yield return new WaitForSeconds(1f);

			// Waits for the full cut, which is 3.5 s in the saw, before hiding the flute mesh.
			yield return StartCoroutine( sawBehaviour.Cut() );
			flute.GetComponent<MeshRenderer>().enabled = false;

			WELVEREX_SoundFxManager.PlaySoundFx(takeFluteAudioClip);

			// AddItem returns how many seconds to wait. The flag is set and the game saved only
			// after that wait.
			yield return new WaitForSeconds(Engine.GetInventory().AddItem(INVENTORY_ITEM.FLUTE));

			Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S12_FLUTE_TAKEN);
			IOManager.SaveGame();

			WELVEREX_AchievementManager.ReportAchievementProgress(ACHIEVEMENT_ID.FLUTE_FROM_REED);

			yield return new WaitForSeconds(2f);
			Engine.GetCameraManager().CinematicMaskClose();
		}

		Engine.SetTouchEnabled(true);
		behaveIsDone = true;
	}
}
