/*
 * Plays the tree's pop sound and animation on tap, with touch off and repeat taps blocked until it
 * ends. On LEVEL_2, before the corn seeds have fallen, a tap also plays the seed-fall clip, sets
 * the fallen flag and saves, so later taps only pop. ButterflySequentialBehave finds the butterfly
 * by name, runs its camera and pop, and waits for the butterfly's Fly before releasing touch.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S12-Cliff/S12TreeGreenBehaviour")]
[RequireComponent(typeof(InteractiveObject))]
public class S12TreeGreenBehaviour : InteractiveObjectBehaviour {
	/// <summary>
	/// GameObject.Find matches this exact instance name.
	/// </summary>
	private const string butterflyObjectName = "butterfly(Clone)";
	private const string treeGreenPopAnimation = "tree-green-pop";
	private const string butterflyFlightAnimation = "butterfly-flight";
	private const string treeSeedsFallAnimation = "tree-seeds-fall";

	public CinematicCameraController cccButterfly;
	public CinematicMotionController cinematicMotionController;
	public AudioSource treeAudioSource;
	public S12ButterflyBehaviour butterflyBehaviour;

	public GameObject cornsSeeds;
	public AnimationClip cornSeedsFallAnimationClip;
	GameObject cornSeeds;
	bool behaveIsDone = true;

	public override void Behave(){
		// Once S12_CORN_SEEDS_FALLEN is set, every tap takes the plain pop branch.
		if (LevelManager.CurrentLevel == LEVEL.LEVEL_2 && !Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_CORN_SEEDS_FALLEN)){
			if(behaveIsDone){
				Engine.SetTouchEnabled(false);
				behaveIsDone = false;
				StartCoroutine(CornSeedSequentialBehaviour());
			}

		} else {
			if(behaveIsDone){
				Engine.SetTouchEnabled(false);
				behaveIsDone = false;
				StartCoroutine(TreePopSequentialBehaviour());
			}
		}
	}

	IEnumerator TreePopSequentialBehaviour () {
		yield return StartCoroutine(TreePop());
		Engine.SetTouchEnabled(true);
		behaveIsDone = true;
	}

	IEnumerator TreePop () {
		// A random pitch between 0.98 and 1.05 varies repeated pops.
		treeAudioSource.pitch = Random.Range( 0.98f, 1.05f);
		treeAudioSource.Play();
		AnimationManager.PlayAnimation(gameObject, treeGreenPopAnimation);
		yield return new WaitForSeconds(GetComponent<Animation>()[treeGreenPopAnimation].length);
	}

	IEnumerator CornSeedSequentialBehaviour () {
		// The pop is started but not awaited, so it runs alongside the seed fall, and only the
		// seed clip length sets the wait.
		StartCoroutine(TreePop());
		AnimationManager.PlayAnimation(cornsSeeds, cornSeedsFallAnimationClip.name);
		yield return new WaitForSeconds(cornSeedsFallAnimationClip.length);
		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S12_CORN_SEEDS_FALLEN);
		IOManager.SaveGame();
		Engine.SetTouchEnabled(true);
		behaveIsDone = true;
	}
	
	IEnumerator ButterflySequentialBehave () {
		
		// The music changes only while the ball is colourless on the water and not yet painted.
		if( Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_BALL_COLORLESS_ON_WATER)
		    && !Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_BALL_PAINTED)){
			WELVEREX_MusicManager.PlayBackgroundMusic(MUSIC_CLIP.CHAPTER1_4AB, 0.3f);
		}
		// The butterfly must exist under that name, or GetComponent is called on null.
		butterflyBehaviour = GameObject.Find(butterflyObjectName).GetComponent<S12ButterflyBehaviour>();
		Engine.GetCameraManager().CinematicMaskOpen();
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccButterfly);
		StartCoroutine(TreePop());
		yield return StartCoroutine(butterflyBehaviour.Fly());
		Engine.GetCameraManager().CinematicMaskClose();
		Engine.SetTouchEnabled(true);
		behaveIsDone = true;
	}
	
}
