/*
 * Lets the player pick up the propeller from the capsule once. The object is destroyed on scene
 * start if the flag says it was already taken. Taking it hides it at once, then waits for the
 * inventory add, records the flag, saves and destroys the object.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// S31_Desert_Relics. Take propeller from capsule.
/// </summary>
[AddComponentMenu("Behaviours/S31-Desert Relics/S31PropellerBehaviour")]
[RequireComponent(typeof(InteractiveObject))]
public class S31PropellerBehaviour : InteractiveObjectBehaviour
{
    public AudioClip getPropellerAudioClip;
    private bool behaveIsDone = true;

	// Use this for initialization
	private void Start () 
	{
	    if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S31_PROPELLER_TAKEN))
        {
			GetComponent<MeshRenderer>().enabled = false;
			GetComponent<Collider>().enabled = false;
			// Renderer and collider are switched off first, so nothing shows or is clickable
			// before Destroy takes effect at frame end.
			Destroy(this.gameObject);
        }
	}
	
    public override void Behave()
    {
        if (behaveIsDone)
        {
			Engine.SetTouchEnabled(false);
            behaveIsDone = false;
            StartCoroutine(TakePropeller());
        }
    }

	private IEnumerator TakePropeller()
	{
		GetComponent<MeshRenderer>().enabled = false;
		GetComponent<Collider>().enabled = false;
		WELVEREX_SoundFxManager.PlaySoundFx(getPropellerAudioClip, 0.95f, 75f);
		// AddItem returns a duration, which is waited on so the flag and save come after the
		// inventory animation.
		yield return new WaitForSeconds(Engine.GetInventory().AddItem(INVENTORY_ITEM.PROPELLER));
		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S31_PROPELLER_TAKEN);
		IOManager.SaveGame();
		Engine.SetTouchEnabled(true);		
		// The one-second delay lets the coroutine finish cleanly before the object goes away.
		Destroy(this.gameObject, 1.0f);
	}
}
