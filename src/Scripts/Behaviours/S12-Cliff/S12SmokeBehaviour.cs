using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S12-Cliff/S12SmokeBehaviour")]
[RequireComponent(typeof(InteractiveObject))]
public class S12SmokeBehaviour : InteractiveObjectBehaviour {
	private const string skydomChangeColorAnimation = "skydom-color-change";

	public GameObject cloud;
	public WELVEREX_AudioLayer smokestackAudioLayer;
	/// <summary>
	/// Public and also set false by StopSmoke, which after stopping the smoke keeps Behave from
	/// running again.
	/// </summary>
	public bool behaveIsDone = true;

	void Start () {
		behaveIsDone = true;
		if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S13_ENGINE_STOPED)){
			StopSmoke();
		}else{
			smokestackAudioLayer.Play(0.8f, true);
		}
	}

	public override void Behave(){
		if(behaveIsDone){
			Engine.SetTouchEnabled(false);
			behaveIsDone = false;
			StartCoroutine(SmokeExamine());
		}
	}

	IEnumerator SmokeExamine(){

		Engine.GetCameraManager().CinematicMaskOpen();
		Engine.GetDialogBallon().PopGenericExamine("S12_SMOKE_EXAMINE_1");
		yield return new WaitForSeconds(3.5f);
		Engine.GetDialogBallon().PopGenericExamine("S12_SMOKE_EXAMINE_2");
		yield return new WaitForSeconds(1f);
		Engine.SetTouchEnabled(true);
		Engine.GetCameraManager().CinematicMaskClose();
		behaveIsDone = true;
	}

	/// <summary>
	/// Needs a ParticleSystem on this object.
	/// </summary>
	public void StopSmoke () {
		behaveIsDone = false;
		GetComponent<ParticleSystem>().Stop();
	}
}
