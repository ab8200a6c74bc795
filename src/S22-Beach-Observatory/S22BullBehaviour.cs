/*
 * Animates the bull of the stone puzzle. From Start, a coroutine loops forever and, while
 * idleStatus is true, switches between the idle clip and the eat clip at random intervals. Behave
 * plays a look-at animation once, and a second call is ignored until it ends. The menir's cloth
 * sequence calls LookAtCloth, SetAttackPosition and Attack, and StoneFall later calls
 * SetDefaultPosition. These clear idleStatus or set it back, so the idle loop doesn't override the
 * scripted clips.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S22-Beach-Observatory/S22BullBehaviour")]
public class S22BullBehaviour : InteractiveObjectBehaviour {
	public Animation bullAnimation;
	public AnimationClip idleAnimaitonClip;
	public AnimationClip eatAnimationClip;
	public AnimationClip lookAtMiiAnimationClip;
	public AnimationClip attackAnimationClip;
	public Transform defaultPosition;
	public Transform attackPosition;
	public Transform playerDefaultPosition;
	public Transform playerAttackPosition;
	public S22MenirBehaviour menirBehaviour;
	
	private bool behaveIsDone = true;
	private bool idleStatus = true;
	private bool eatStatus = false;
	
	// Use this for initialization
	void Start () {
		StartCoroutine(IdleAnimation());
	}
	
	public override void Behave(){
		
		if (behaveIsDone){
			behaveIsDone = false;
			StartCoroutine(LookAtMiiAnimation());
		}
	}
	
	/// <summary>
	/// Empty override: using an inventory item on the bull does nothing.
	/// </summary>
	public override void InventoryItemInteractionBehave(INVENTORY_ITEM selectedItem){
	}
	
	public void LookAtCloth(){
		idleStatus = false;
		bullAnimation.CrossFade(lookAtMiiAnimationClip.name, 0.3f);
	}
	
	public void Attack(){
		bullAnimation.CrossFade(attackAnimationClip.name, 0.3f);
	}
	
	private void StoneFall(){
		bullAnimation.CrossFade(idleAnimaitonClip.name, 1.5f);
		StartCoroutine(menirBehaviour.StoneFall());
	}
	
	public void SetAttackPosition(){
		transform.position = attackPosition.position;
		transform.rotation = attackPosition.rotation;
		Engine.GetCharacterMotor().Locate(playerAttackPosition);
		// Idle switching stays off until SetDefaultPosition turns it back on, so the attack clip
		// is not replaced by eating.
		idleStatus = false;
		bullAnimation.CrossFade(idleAnimaitonClip.name, 0.1f);
	}
	
	public void SetDefaultPosition(){
		transform.position = defaultPosition.position;
		transform.rotation = defaultPosition.rotation;
		Engine.GetCharacterMotor().Locate(playerDefaultPosition);
		bullAnimation.CrossFade(idleAnimaitonClip.name, 0.1f);
		idleStatus = true;
	}
	
	IEnumerator LookAtMiiAnimation(){
		idleStatus = false;
		bullAnimation.CrossFade(lookAtMiiAnimationClip.name, 1.0f);
		// The crossfade back to idle starts 1 s before the look clip ends and takes 1 s itself, so
		// the handoff has no gap. The clip must be longer than 1 s for this to work.
		yield return new WaitForSeconds(lookAtMiiAnimationClip.length - 1.0f);
		bullAnimation.CrossFade(idleAnimaitonClip.name, 1f);
		yield return new WaitForSeconds(1f);
		behaveIsDone = true;
		idleStatus = true;

	}
	
	IEnumerator IdleAnimation() {
		while (true) {
			// The integer overload of Random.Range leaves out the upper bound, so the wait is
			// either 1 or 2 idle clip lengths.
			float rand = Random.Range(1, 3) * idleAnimaitonClip.length;
			yield return new WaitForSeconds(rand);
			
			// The timer keeps running while idleStatus is false; only the switch is skipped.
			if (idleStatus){
				if (eatStatus){
					eatStatus = false;
					bullAnimation.CrossFade(idleAnimaitonClip.name, 2f);
				}
				else {
					eatStatus = true;
					bullAnimation.CrossFade(eatAnimationClip.name, 1.5f);
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
}
