using UnityEngine;
using System.Collections;

/// <summary>
/// MonoBehaviour for the cheese produced by the
/// cheese machine, that can be taken by the player.
/// </summary>
[AddComponentMenu ("Behaviours/S21-Village/Cable Car Controll Room/S21CheeseBehaviour")]
public class S21CheeseBehaviour : InteractiveObjectBehaviour
{
	#region Inspector

	public AnimationClip cheeseAnimationClip;
	public AudioClip getCheeseAudioClip;

	#endregion

	bool behaveIsDone = false;

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start ()
	{
		// Hide mesh renderer and collider, show them only if the cheese is waiting to be taken
		GetComponent<MeshRenderer>().enabled = false;
		GetComponent<Collider>().enabled = false;
		
		if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S21_CHEESE_TAKEN) == false && 
		   Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S21_CHEESE_MACHINE_USED) == true)
		{
			AnimationManager.SetAnimationToEndFrame(gameObject, cheeseAnimationClip.name);
			GetComponent<MeshRenderer>().enabled = true;
			GetComponent<Collider>().enabled = true;
			behaveIsDone = true;
		}
	}
	
	/// <summary>
	/// Behave this instance.
	/// </summary>
	public override void Behave()
	{
		if(behaveIsDone == true)
		{
			behaveIsDone = false;

			StartCoroutine(TakeCheese());

		}
	}
	
	/// <summary>
	/// Takes the cheese and adds it to the inventory
	/// </summary>
	IEnumerator TakeCheese()
	{
		if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S21_CHEESE_TAKEN) == true)
		{
			// Play dialog
			Engine.GetDialogBallon().Pop("D21_NO_MORE_CHEESE");

			behaveIsDone = true;
		}
		else
		{
			// Play get item SFX
			WELVEREX_SoundFxManager.PlaySoundFx(getCheeseAudioClip, 0.7f);
			
			GetComponent<MeshRenderer>().enabled = false;
			GetComponent<Collider>().enabled = false;
			
			yield return new WaitForSeconds(Engine.GetInventory().AddItem(INVENTORY_ITEM.CHEESE));
			
			Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S21_CHEESE_TAKEN);

			IOManager.SaveGame();

		}
	}

	/// <summary>
	/// Produces cheese, responsable for animation
	/// and mesh renderer and colliders
	/// </summary>
	public IEnumerator ProduceCheese ()
	{
		GetComponent<MeshRenderer>().enabled = true;
		GetComponent<Collider>().enabled = true;

		AnimationManager.PlayAnimation(gameObject, cheeseAnimationClip.name);
		yield return new WaitForSeconds(cheeseAnimationClip.length);

		behaveIsDone = true;
	}
}
