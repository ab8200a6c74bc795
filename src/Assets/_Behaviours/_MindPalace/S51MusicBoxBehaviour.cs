/*
 * Opens the music box and hands over its key in one scripted sequence. Touch is blocked, the
 * camera runs a cinematic, the lid animates and then the key, and the key fades in and out. The
 * code then sets the S30_KEY_TAKEN flag, turns touch back on and destroys both the key and this
 * object. The mind palace logic reads that flag to choose which door variant to show.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S30-Mind Palace/S30MusicBoxBehaviour")]
public class S51MusicBoxBehaviour : InteractiveObjectBehaviour {

	public CinematicCameraController cccMusicBox;
	public GameObject lidPivotGameObject;
	public AnimationClip musicBoxOpenAnimationClip;
	public GameObject keyGameObject;
	public AnimationClip keyAnimationClip;
	
	public override void  Behave ()
	{
		StartCoroutine(TakeKey());
	}

	private IEnumerator TakeKey (){
		Engine.SetTouchEnabled(false);
		Engine.GetCameraManager( ).StartCinematicCameraAnimation (cccMusicBox,CINEMTATIC_CAMERA_CONTROLLER_IGNORES.POSITION );
		AnimationManager.PlayAnimation(lidPivotGameObject,musicBoxOpenAnimationClip.name);
		
		yield return new WaitForSeconds(musicBoxOpenAnimationClip.length);
		
		AnimationManager.PlayAnimation(keyGameObject,keyAnimationClip.name);
		yield return new WaitForSeconds(keyAnimationClip.length);
		
		keyGameObject.GetComponent<FadeMeshFX>().FadeIn(1);
		yield return new WaitForSeconds(1);
		keyGameObject.GetComponent<FadeMeshFX>().FadeOut(1);
		yield return new WaitForSeconds(1);
		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S30_KEY_TAKEN);
		Engine.SetTouchEnabled(true);
		DestroyObject(keyGameObject);
		DestroyObject(gameObject);
	}
}
