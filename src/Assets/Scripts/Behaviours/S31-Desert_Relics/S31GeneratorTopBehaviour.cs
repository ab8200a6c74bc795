/*
 * Drives the generator lid through three stages, all kept in the shared flag store. On the first
 * press the lid sticks. While it stays stuck, further presses only show a dialog. Once the crowbar
 * flag is set, presses toggle the lid open or shut. Start restores the saved pose without
 * animating. InventoryItemInteractionBehave accepts the crowbar only after the lid has been found
 * stuck; before that, the crowbar is handed back with a dialog. Every path takes the behaveIsDone
 * latch and disables touch, and gives both back when its dialog or coroutine completes.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// S31_Desert_Relics. Generator access to plug the zeta power crystal.
/// </summary> 
[AddComponentMenu("Behaviours/S31-Desert Relics/S31GeneratorTopBehaviour")]
public class S31GeneratorTopBehaviour : InteractiveObjectBehaviour
{
	public AnimationClip topOpenAnimationClip;
	public AnimationClip topStuckAnimationClip;
    public S31CrowbarPlacedBehaviour crowbarPlacedBehaviour;
	public AudioSource generatorAudioSource;
    public AudioClip stuckLidAudioClip;
	public AudioClip openLidAudioClip;
	public AudioClip closeLidAudioClip;

	private bool behaveIsDone = true;

	// Use this for initialization
	private void Start () 
	{
		// The open pose is checked first, so an opened lid wins over the stuck pose whatever the
		// other flags say.
		if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S31_GENERATOR_TOP_OPENED))
		{
            AnimationManager.SetAnimationToEndFrame(gameObject, topOpenAnimationClip.name);
		}
		else if(!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S31_GENERATOR_TOP_CROWBAR_USED) && Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S31_GENERATOR_TOP_STUCK))
		{
            AnimationManager.SetAnimationToEndFrame(gameObject, topStuckAnimationClip.name);
		}
	}
	
	public override void Behave()
	{
		if(behaveIsDone)
		{
			behaveIsDone = false;
			Engine.SetTouchEnabled(false);
			// Until the crowbar has been used, the lid cannot open; the STUCK flag only decides
			// whether the stuck animation plays once or the dialog repeats.
			if(!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S31_GENERATOR_TOP_CROWBAR_USED))
			{
				if(!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S31_GENERATOR_TOP_STUCK))
				{
					StartCoroutine(GeneratorTopStuck());
				}
				else
				{
					Engine.GetDialogBallon().Pop("D31_GENERATOR_TOP_STUCK");
					behaveIsDone = true;
					Engine.SetTouchEnabled(true);
				}
			}
			else
			{
				// Once the crowbar is used, each press toggles the lid based on the OPENED flag.
				if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S31_GENERATOR_TOP_OPENED))
				{
					StartCoroutine(GeneratorTopClose());
				}
				else
				{
					StartCoroutine(GeneratorTopOpen());
				}         
	        }
		}
	}

    public override void InventoryItemInteractionBehave(INVENTORY_ITEM selectedItem)
    {
        // Item drops are ignored entirely after the crowbar is placed. They are also ignored while
        // another sequence holds the latch.
        if(behaveIsDone && !Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S31_GENERATOR_TOP_CROWBAR_PLACED))
        {
            behaveIsDone = false;
            Engine.SetTouchEnabled(false);

            if(selectedItem == INVENTORY_ITEM.CROWBAR)
            {             
                StartCoroutine(PlaceCrowbar());
            }
            else
            {
                // A non-crowbar item just releases the lock, with no dialog or rejection.
                behaveIsDone = true;
                Engine.SetTouchEnabled(true);
            }
        }
    }
	
	private IEnumerator PlaceCrowbar()
	{
        // The crowbar only fits after the stuck animation has set STUCK. This waits for the
        // crowbar behaviour's own coroutine before saving.
        if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S31_GENERATOR_TOP_STUCK))
        {
            yield return StartCoroutine(crowbarPlacedBehaviour.PlaceCrowbar());
            IOManager.SaveGame();
		}
        else
        {
            yield return StartCoroutine(Engine.GetInventory().RejectSelectedItem());
            Engine.GetDialogBallon().Pop("D31_GENERATOR_CRAWBAR_NOT_FIT");
        }
		behaveIsDone = true;
		Engine.SetTouchEnabled(true);

        yield return null;
	}

    private IEnumerator GeneratorTopStuck()
	{
		generatorAudioSource.PlayOneShot(stuckLidAudioClip);
		AnimationManager.PlayAnimation(this.gameObject, topStuckAnimationClip.name);
		// Flags and save come after the clip length, so an interruption mid-animation leaves the
		// lid unmarked as stuck.
		yield return new WaitForSeconds(topStuckAnimationClip.length);
		Engine.GetDialogBallon().Pop("D31_GENERATOR_TOP_STUCK");
		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S31_GENERATOR_TOP_STUCK);
		IOManager.SaveGame();
		behaveIsDone = true;
		Engine.SetTouchEnabled(true);
	}
	
	private IEnumerator GeneratorTopOpen()
	{
		generatorAudioSource.PlayOneShot(openLidAudioClip);
		AnimationManager.PlayAnimation(this.gameObject, topOpenAnimationClip.name);
		yield return new WaitForSeconds(topOpenAnimationClip.length);
		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S31_GENERATOR_TOP_OPENED);
		IOManager.SaveGame();
		behaveIsDone = true;
		Engine.SetTouchEnabled(true);
	}
	
	private IEnumerator GeneratorTopClose()
	{
		generatorAudioSource.PlayOneShot(closeLidAudioClip);
		// Closing reuses the open clip with the extra argument true, waiting the same length
		// before clearing the flag.
		AnimationManager.PlayAnimation(this.gameObject, topOpenAnimationClip.name, true);
		yield return new WaitForSeconds(topOpenAnimationClip.length);
		Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S31_GENERATOR_TOP_OPENED);
		IOManager.SaveGame();
		behaveIsDone = true;
		Engine.SetTouchEnabled(true);
	}
}
