/*
 * Breaks the egg over three taps, one step per Behave call, with breakEegIteration counting the
 * steps. The third step plays the break animation and music, then starts GoToCrystalls on the
 * place-of-birth init object.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S44-Place Of Birth/S44EggBehaviour")]

public class S44EggBehaviour : InteractiveObjectBehaviour {
	public S44_Init_PlaceOfBirth initPlaceOfBirthBehaviour;
	public S44ChildBehaviour femaleBehaviour;
	public GameObject wholeEgg,brokenEgg;
	public Transform[] eggParts,eggPartsTarget;
	public AnimationClip breakEggAnimationClip;
	public AudioClip[] breakEggAudioClip;
	public AudioSource eggMusicAudioSource;
	private int breakEegIteration=0;
	/// <summary>
	/// True while no step is running. A Behave call made while it is false is ignored.
	/// </summary>
	private bool behaveIsDone = true;
	
	void Start () {
		wholeEgg.SetActive(true);
		brokenEgg.SetActive(false);
	}
	public override void Behave ()
	{
		if(behaveIsDone){
			Engine.SetTouchEnabled(false);
			behaveIsDone=false;
			StartCoroutine(BreakEgg());
		}
	}
	
	IEnumerator BreakEgg (){
		if(breakEegIteration == 0){
			
			WELVEREX_SoundFxManager.PlaySoundFx(breakEggAudioClip[0],0.6f);
			wholeEgg.SetActive(false);
			brokenEgg.SetActive(true);
			breakEegIteration++;
			yield return new WaitForSeconds(0.5f);
			behaveIsDone=true;
			Engine.SetTouchEnabled(true);
			
		}else if(breakEegIteration == 1){
			
			WELVEREX_SoundFxManager.PlaySoundFx(breakEggAudioClip[1],0.6f);
			// Snaps each part to the target with the same index, so eggPartsTarget needs at least
			// as many entries as eggParts.
			for(int i=0;i<eggParts.Length;i++){
				eggParts[i].position = eggPartsTarget[i].position;
			}
			breakEegIteration++;
			yield return new WaitForSeconds(0.5f);
			behaveIsDone=true;
			Engine.SetTouchEnabled(true);
			
		}else if(breakEegIteration == 2){
			// The last step never resets behaveIsDone or touch, so any later tap does nothing
			// here. GoToCrystalls turns touch back on.
			WELVEREX_SoundFxManager.PlaySoundFx(breakEggAudioClip[2],0.8f);
			AnimationManager.PlayAnimation(brokenEgg,breakEggAnimationClip.name);
			float _delay = femaleBehaviour.FemaleBreakEgg();
			// Starts the music a little before the midpoint of the delay. For example, a 4 s delay
			// starts it after 1.9 s.
			eggMusicAudioSource.PlayDelayed(_delay/2f-0.1f);
			yield return new WaitForSeconds(_delay);
			
			Engine.GetCameraManager().CinematicMaskOpen(new CinematicParam[]{CinematicParam.FastForwardDisabled});

			yield return new WaitForSeconds(2f);
			StartCoroutine(initPlaceOfBirthBehaviour.GoToCrystalls());
		}
	}
}
