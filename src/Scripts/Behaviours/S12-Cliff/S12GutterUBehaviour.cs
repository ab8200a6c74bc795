/*
 * Runs the gutter cinematic while AnimationSequent plays the gutter sound and the first waterfall
 * at set delays. The U gutter also pours a second waterfall and, if the seed is planted and the
 * tree has not bloomed, blooms the coffee tree, removes the seed, sets the bloom flag and saves.
 * SequentialBehave releases touch after the camera's total duration, without waiting for
 * AnimationSequent.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S12-Cliff/S12GutterUBehaviour")]
[RequireComponent(typeof(InteractiveObject))]
public class S12GutterUBehaviour : InteractiveObjectBehaviour {

	public enum GUTTER {
		U,
		Mi
	}
	public GUTTER gutter;

	public CinematicCameraController cccGutter;
	public GameObject waterfall1;
	public GameObject waterfall2;
	public AudioSource gutterAudioSource;
    /// <summary>
    /// Index 0 is always used; index 1 is used only for the U gutter.
    /// </summary>
    public AudioSource[] waterAudioSource;
    public AudioSource groundHoleAudioSource;
    public AudioClip bloomAudioClip;

	bool behaveIsDone = true;

	public override void Behave () {
		if(behaveIsDone){
			Engine.SetTouchEnabled(false);
			behaveIsDone = false;
		    StartCoroutine(SequentialBehave());
		}
	}

	IEnumerator SequentialBehave () {
		Engine.GetCameraManager().CinematicMaskOpen();
	    StartCoroutine(AnimationSequent());
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccGutter);
		// If AnimationSequent runs longer than the cinematic, it keeps going after touch is back.
		yield return new WaitForSeconds(Engine.GetCameraManager().GetCinematicControllerTotalDuration());
		Engine.GetCameraManager().CinematicMaskClose();
		Engine.SetTouchEnabled(true);
		behaveIsDone = true;
	}

	IEnumerator AnimationSequent () {
		// The gutter sound plays 1.5 s in and the first water sound 0.5 s after it, at 2 s.
		yield return new WaitForSeconds(1.5f);

		// Play gutter audio
		gutterAudioSource.pitch = Random.Range( 1f, 1.1f);
		gutterAudioSource.Play();
		yield return new WaitForSeconds(0.5f);

		// Play water audio
		waterAudioSource[0].pitch = Random.Range( 0.9f, 1.1f);
		waterAudioSource[0].Play();
		AnimationManager.PlayAnimation(waterfall1, "waterfall 1");
		yield return new WaitForSeconds(waterfall1.GetComponent<Animation>()["waterfall 1"].length);

		if (gutter == GUTTER.U){
			yield return new WaitForSeconds(1.5f);
			waterAudioSource[1].pitch = Random.Range( 0.9f, 1.1f);
			waterAudioSource[1].Play();
			// waterfall2 must also hold a clip named "waterfall 1".
			AnimationManager.PlayAnimation(waterfall2, "waterfall 1");
			yield return new WaitForSeconds(0.1f);

			// The bloom flag stops the tree from blooming twice.
			if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_COFFEE_SEED_IN_GROUND) && !Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_COFFEE_TREE_BLOOMED)){
				GameObject coffeeTree = GameObject.Find("coffee-tree(Clone)").transform.GetChild(0).gameObject;
				groundHoleAudioSource.clip = bloomAudioClip;
				groundHoleAudioSource.Play();
				
				AnimationManager.PlayAnimation(coffeeTree, "coffee-tree-bloom");

				GameObject coffeeSeed = GameObject.Find("coffee-seed(Clone)");
				coffeeSeed.GetComponent<MeshRenderer>().enabled = false;
				// The seed is hidden at once and destroyed 0.5 s later.
				Destroy(coffeeSeed, 0.5f);
				
				yield return new WaitForSeconds(coffeeTree.GetComponent<Animation>()["coffee-tree-bloom"].length);

				// The tree's collider is enabled only after the full bloom clip length.
				coffeeTree.GetComponent<Collider>().enabled = true;
				Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S12_COFFEE_TREE_BLOOMED);

				IOManager.SaveGame();
			}
			
		}
	}
}
