/*
 * Runs the cow: Update fires the eat animation trigger at random intervals, tapping plays the
 * milking animation, sound and particles, and using an item on the cow turns an empty bottle into
 * a milk bottle. Both interaction paths share behaveIsDone, so a new one is ignored until the
 * running coroutine or the too-far message sets it back. A cow whose InteractiveObject has the FAR
 * tag only shows a dialog line.
 */
using UnityEngine;
using System.Collections;
using Brisatec;

/**
 * Es el comportamiento de la vaca
 */
[AddComponentMenu("Behaviours/S21-Village/S21CowBehaviour")]
public class S21CowBehaviour : InteractiveObjectBehaviour {

	public ParticleSystem milkPS;
	public AudioSource milkAudioSource;
	public AudioClip bottleAudioClip;

	private Animator animator;
	/// <summary>
	/// Animator parameter hashes, computed once in Start so the triggers are not looked up by
	/// string on each call.
	/// </summary>
	private int eatId;
	private int milkId;

	private float idleTimer;
	private float idleDuration;

	private bool tooFar = false;
	private bool behaveIsDone = true;

	void Start () {

		animator = GetComponent<Animator>();
		eatId = Animator.StringToHash("EatTrigger");
		milkId = Animator.StringToHash("MilkTrigger");

		idleTimer = 0;
		// The first idle wait is 10 to 30 seconds; later waits set in Update are 10 to 20 seconds.
		idleDuration = Random.Range(10f, 30f);

		tooFar = false;
		if(GetComponent<InteractiveObject>().ContainsTag("FAR")) {
			tooFar = true;
		}
	}


	public override void Behave() {
		if(behaveIsDone) {
			behaveIsDone = false;
			if(tooFar) {
				ToFar();
			}else {
				StartCoroutine(Milk());
			}
		}		
	}

	public override void InventoryItemInteractionBehave (INVENTORY_ITEM selectedItem) {
		if(behaveIsDone) {
			// Touch stays off for the whole item coroutine and is turned back on at its end.
			Engine.SetTouchEnabled(false);
			behaveIsDone = false;
			StartCoroutine(GetMilkInBotttle(selectedItem));
		}
	}

	private IEnumerator GetMilkInBotttle(INVENTORY_ITEM selectedItem) {
		if(tooFar) {
			yield return StartCoroutine(Engine.GetInventory().RejectSelectedItem());
			ToFar();
		}else if(selectedItem == INVENTORY_ITEM.BOTTLE_EMPTY) {
			// The empty bottle leaves the inventory before the animation starts, so it cannot be
			// used again during the wait.
			Engine.GetInventory().RemoveItem(INVENTORY_ITEM.BOTTLE_EMPTY);
			animator.SetTrigger(milkId);
			yield return new WaitForSeconds(0.4f);
			milkAudioSource.Play();
			milkPS.Play();
			yield return new WaitForSeconds(0.5f);
			WELVEREX_SoundFxManager.PlaySoundFx(bottleAudioClip, 0.6f);
			// AddItem returns a time in seconds, and the flag is set and the game saved only after
			// that wait.
			yield return new WaitForSeconds(Engine.GetInventory().AddItem(INVENTORY_ITEM.BOTTLE_MILK));
			Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S21_ADD_MILK_IN_BOTTLE_HINT);
			IOManager.SaveGame();
		}else if(selectedItem == INVENTORY_ITEM.BOTTLE_MILK) {
			yield return StartCoroutine(Engine.GetInventory().RejectSelectedItem());
			Engine.GetDialogBallon().Pop("D21_COW_FULL_BOTTLE");
		}else {
			yield return StartCoroutine(Engine.GetInventory().RejectSelectedItem());
		}
		// Reached on every branch, including the too-far one where ToFar has already reset the
		// same state.
		behaveIsDone = true;
		Engine.SetTouchEnabled(true);

	}

	private void ToFar() {
		Engine.GetDialogBallon().Pop("D21_COW_TO_FAR");
		behaveIsDone = true;
		Engine.SetTouchEnabled(true);
	}

	private IEnumerator Milk() {
		animator.SetTrigger(milkId);
		yield return new WaitForSeconds(0.4f);
		milkAudioSource.Play();
		milkPS.Play();
		// behaveIsDone is cleared only after the effects have played for one second.
		yield return new WaitForSeconds(1f);
		behaveIsDone = true;
	}

	private void Update () {
		idleTimer += Time.deltaTime;
		if(idleTimer > idleDuration) {
			animator.SetTrigger(eatId);
			idleTimer = 0;
			idleDuration = Random.Range(10f, 20f);
		}
	}
}
