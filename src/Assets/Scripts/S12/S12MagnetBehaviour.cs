/*
 * Controls the magnet that lands on the floor and can then be picked up. Throw plays it landing
 * and makes it clickable. Start restores the landed state when a saved game has the birdy examined
 * but the magnet not yet taken. Behave picks it up once, then destroys the object.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S12-Cliff/Level 3/S12MagnetBehaviour")]
[RequireComponent(typeof(InteractiveObject))]
public class S12MagnetBehaviour : InteractiveObjectBehaviour 
{
	public AnimationClip magnetThrowAnimationClip;

	public AudioSource magnetAudioSource;
	public AudioClip throwAudioClip;
	public AudioClip magnetOnFloorAudioClip;
	public AudioClip takeMagnetAudioClip;

	private bool behaveIsDone = true;

	public IEnumerator Throw()
	{
		magnetAudioSource.clip = throwAudioClip;
		magnetAudioSource.Play();

		AnimationManager.PlayAnimation(gameObject, magnetThrowAnimationClip.name);
		GetComponent<MeshRenderer>().enabled = true;

		// The wait lasts as long as the throw clip; the collider is turned on only after that, so
		// the magnet can't be tapped in mid-air.
		yield return new WaitForSeconds(GetComponent<Animation>()[magnetThrowAnimationClip.name].length);

		magnetAudioSource.clip = magnetOnFloorAudioClip;
		magnetAudioSource.Play();

		GetComponent<Collider>().enabled = true;
	}

	void Start()
	{
		if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_EXAMINE_BIRDY))
		{
			if (!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_MAGNET_TAKEN))
			{
				// Jumps straight to the landed pose, with no sound or wait.
				AnimationManager.SetAnimationToEndFrame(gameObject, magnetThrowAnimationClip.name);
				GetComponent<MeshRenderer>().enabled = true;
				GetComponent<Collider>().enabled = true;
			}
		}
	}

	public override void Behave()
	{
		if (behaveIsDone)
		{
			behaveIsDone = false;

			Engine.SetTouchEnabled(false);
			StartCoroutine(TakeMagnet());
		}
	}

	private IEnumerator TakeMagnet()
	{
		// The collider and mesh go off first, so the magnet can't be tapped again while the item
		// is added.
		GetComponent<Collider>().enabled = false;
		GetComponent<MeshRenderer>().enabled = false;

		WELVEREX_SoundFxManager.PlaySoundFx(takeMagnetAudioClip);

		yield return new WaitForSeconds(Engine.GetInventory().AddItem(INVENTORY_ITEM.MAGNET));

		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S12_MAGNET_TAKEN);
		IOManager.SaveGame();

		Engine.SetTouchEnabled(true);

		// behaveIsDone is never reset because the object is removed one second later.
		Destroy(gameObject, 1f);
	}
}
