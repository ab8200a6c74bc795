/*
 * Handles taps and item use on the back of a caterpillar. Its first tap plays a cinematic in which
 * the head turns back. Start loops the back idle animation unless the leaves have already been
 * eaten. The first tap in a scene runs ReturnHead, which animates the head, greets the player,
 * tells S29CaterpillarFrontBehaviour the head is back and, once per save, adds the feeding task.
 * Later taps pop a short line. behaveIsDone and disabled touch keep any two interactions from
 * overlapping.
 */
using UnityEngine;
using Brisatec;
using System.Collections;

[AddComponentMenu("Behaviours/S29-Forest/S29CaterpillarBackBehaviour")]
public class S29CaterpillarBackBehaviour : InteractiveObjectBehaviour
{
	public S29CaterpillarFrontBehaviour caterpillarFrontBehaviour = null;

	public Transform dialoguePivot = null;

	public GameObject frontBaseBone = null;
	public GameObject backBaseBone = null;

	public AnimationClip returnHeadAnimationClip = null;
	public AnimationClip[] backIdleAnimationClip = null;
	public AnimationClip[] frontIdleAnimationClip = null;

	public CinematicCameraController cccCaterpilarHeadReturn = null;

	public AudioSource audioSource = null;

	/// <summary>
	/// Not saved, so each scene load begins with the head not yet turned back.
	/// </summary>
	bool headReturned = false;
	/// <summary>
	/// Cleared at the start of every interaction and set again at its end, so taps and items
	/// arriving in between are ignored.
	/// </summary>
	bool behaveIsDone = true;
	bool idleAnimation = true;

	void Start()
	{
		// Started by name so that StopIdleAnimations can stop it with StopCoroutine(string).
		if (!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S29_CATERPILLAR_ATE_LEAVES))
			StartCoroutine("BackIdleAnimation");
	}

    public override void Behave() 
	{
		if(behaveIsDone)
		{
			Engine.SetTouchEnabled(false);
			behaveIsDone = false;

			audioSource.Play();

			// The sound plays on every accepted tap, whether it runs the cinematic or only pops a
			// line.
			BackCaterpillar();
		}
	}

	public override void InventoryItemInteractionBehave(INVENTORY_ITEM selectedItem)
	{
		if(behaveIsDone)
		{
			Engine.SetTouchEnabled(false);
			behaveIsDone = false;

			StartCoroutine(EatLeaves(selectedItem));
		}
	}

	void BackCaterpillar()
	{
		if(!headReturned)
			StartCoroutine(ReturnHead());
		else
		{
			Engine.GetDialogBallon().Pop("D29_BACK_TOUCH", dialoguePivot);

			behaveIsDone = true;
			Engine.SetTouchEnabled(true);
		}
	}

	IEnumerator ReturnHead()
	{
		Engine.GetCameraManager().CinematicMaskOpen();
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccCaterpilarHeadReturn);

		AnimationManager.PlayAnimation(frontBaseBone, returnHeadAnimationClip.name);

		// The front idle loop starts only after the head-return clip has finished.
		yield return new WaitForSeconds(returnHeadAnimationClip.length);

		StartCoroutine("FrontIdleAnimation");

		Engine.GetDialogBallon().Pop("D29_SALUTATION", dialoguePivot, false);
		caterpillarFrontBehaviour.HeadReturnedFlag();
		headReturned = true;

		// The hunger lines and the feeding task come only the first time; the saved flag skips
		// them on later scene loads. Each of the two balloons stays up for 4 s.
		if(!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S29_CATERPILLAR_EXAMINED))
		{
			yield return new WaitForSeconds(4.0f);
			Engine.GetDialogBallon().Hide();
			
			Engine.GetDialogBallon().Pop("D29_HUNGRY_1", dialoguePivot, false);
			yield return new WaitForSeconds(4.0f);
			
			Engine.GetDialogBallon().Hide();

			Engine.GetTaskManager().AddTask(TASK.LEVEL3_FEED_CATERPILLAR);
			Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S29_CATERPILLAR_EXAMINED);
			IOManager.SaveGame(); 
		}


		// GIVE CONTROL BACK TO THE PLAYER
		behaveIsDone = true;
		Engine.SetTouchEnabled(true);

		Engine.GetCameraManager().CinematicMaskClose();
	}

	IEnumerator EatLeaves(INVENTORY_ITEM selectedItem)
	{
		// Any item is handed back to the inventory. A leaf only adds a line, and only after the
		// head has turned back.
		if(headReturned && selectedItem == INVENTORY_ITEM.LEAF)
		{
			Engine.GetDialogBallon().Pop("D29_BACK_LEAVES", dialoguePivot );
		}
	
		// Touch comes back only after RejectSelectedItem has finished.
		yield return StartCoroutine(Engine.GetInventory().RejectSelectedItem());


		behaveIsDone = true;
		Engine.SetTouchEnabled(true);
	}

	/// <summary>
	/// Clearing the flag also ends either loop at its next check if the named stop misses it.
	/// </summary>
	public void StopIdleAnimations()
	{
		idleAnimation = false;

		StopCoroutine("BackIdleAnimation");
		StopCoroutine("FrontIdleAnimation");
	}

	IEnumerator BackIdleAnimation()
	{
		while (idleAnimation)
		{
			// Only element 0 is played. It restarts after each full clip length, so the array
			// needs at least one entry.
			AnimationManager.PlayAnimation(backBaseBone, backIdleAnimationClip[0].name); 
			yield return new WaitForSeconds(backIdleAnimationClip[0].length);
        }
	}

	IEnumerator FrontIdleAnimation()
	{
		while (idleAnimation)
		{
			AnimationManager.PlayAnimation(frontBaseBone, frontIdleAnimationClip[0].name); 
			yield return new WaitForSeconds(frontIdleAnimationClip[0].length);
        }
	}
}
