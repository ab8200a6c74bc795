/*
 * Handles the caterpillar's cell stage and its change into a butterfly. Start keeps the cell
 * hidden and untouchable. It shows the cell only between two saved flags: the cell flag must be
 * set and the transition flag not yet set. Otherwise it destroys the cell and its butterfly. While
 * the cell is shown it loops an idle animation and a sound. Tapping it runs CaterpillarTransition,
 * which bursts the cell, releases the butterfly, reveals the constellation and threads, and saves
 * progress. It then destroys the butterfly and the cell.
 */
using UnityEngine;
using Brisatec;
using System.Collections;

[AddComponentMenu("Behaviours/S29-Forest/S29CaterpillarCellBehaviour")]
public class S29CaterpillarCellBehaviour : InteractiveObjectBehaviour
{
	public SkinnedMeshRenderer caterpillarCellSkinnedMeshRenderer = null;

	public GameObject baseBone = null;
	public AnimationClip idleAnimationClip = null;

	public ParticleSystem [] cellExplosionPS = null;

	public GameObject butterfly = null;
	public GameObject butterflyGoal = null;
	public GameObject constellation = null;

	public AnimationClip butterglyOpenWingsAnimationClip = null;
	public AnimationClip butterglyFlyingAnimationClip = null;
	public AnimationClip butterflyGoalFlyAnimationClip = null;

	public CinematicCameraController cccTransition = null;

	public S29TransitionConstellationBehaviour constellationBehaviour = null;
	public S29ThreadsBehaviour threadsBehaviour = null;

	public WELVEREX_AudioLayer cellAudioLayer = null;
	public AudioSource explosionAudioSource = null;

	public WELVEREX_AudioLayer musicAudioLayer = null;
	public WELVEREX_AudioLayer constellationMusicAudioLayer = null;

	bool idleAnimation = false;

	bool behaveIsDone = true;

	void Start()
	{ 		
		// Both stay off unless Init runs, so the saved flags alone decide whether the cell
		// appears.
		GetComponent<Collider>().enabled = false;
		caterpillarCellSkinnedMeshRenderer.enabled = false;

		// For example, with the cell flag set and the transition flag unset, Init runs. Once the
		// transition has been saved, the next load takes the else branch.
		if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S29_CATERPILLAR_CELL) && 
		  !Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S29_CATERPILLAR_TRANSITION_DONE))
		{
			Init();
		}
		else
		{ 
			// The butterfly is its own object and would stay in the scene if only this one were
			// destroyed.
			DestroyImmediate(butterfly);
			DestroyImmediate(gameObject);
		}
	}

	void Init()
	{
		GetComponent<Collider>().enabled = true;
		caterpillarCellSkinnedMeshRenderer.enabled = true;

		idleAnimation = true;
		StartCoroutine("IdleAnimation");

		cellAudioLayer.Play(1.0f, true);
	}

	public override void Behave()
	{
		if(behaveIsDone)
		{
			behaveIsDone = false;
			Engine.SetTouchEnabled(false);
			StartCoroutine(CaterpillarTransition());
		}
	}

	IEnumerator CaterpillarTransition()
	{
		constellationMusicAudioLayer.Play(0.7f, 1.00f, false, 2.0f);

		Engine.GetCameraManager().CinematicMaskOpen(new CinematicParam [] {CinematicParam.FastForwardDisabled});
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccTransition);

		explosionAudioSource.Play();
		cellAudioLayer.Stop();

		foreach (ParticleSystem ps in cellExplosionPS)
				ps.Play ();

		// The cell mesh is hidden in the same frame that the particles start and the butterfly is
		// activated.
		caterpillarCellSkinnedMeshRenderer.enabled = false;

		butterfly.SetActive(true);
		StartCoroutine(ButterflyAnimationOpenWings());

		AnimationManager.PlayAnimation(butterflyGoal, butterflyGoalFlyAnimationClip.name);
		// This wait and the one after the constellation fade together add up to the cinematic's
		// total duration. With a 12 s camera and a 5 s goal clip, the waits are 5 s and 7 s.
		yield return new WaitForSeconds(butterflyGoalFlyAnimationClip.length);

		constellationBehaviour.FadeIn();
		threadsBehaviour.ShowThreads();

		yield return new WaitForSeconds(Engine.GetCameraManager().GetCinematicControllerTotalDuration() - butterflyGoalFlyAnimationClip.length);

		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S29_CATERPILLAR_TRANSITION_DONE);
		WELVEREX_AchievementManager.ReportAchievementProgress(ACHIEVEMENT_ID.TRANSITION);

		IOManager.SaveGame();

		WELVEREX_GameAnalytics.SubmitGameProgress(WELVEREX_GameAnalytics.GAME_PROGRESS.Chapter03_CompanionshipConstellation);

		// The all-constellations event is sent only when the other two constellation flags are
		// already set as well.
		if( Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S28_TRUST_CONSTELLATION_APPEARED) &&
			Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S22_BUBBLE_PUZZLE_DONE))
		{
			WELVEREX_GameAnalytics.SubmitGameProgress(WELVEREX_GameAnalytics.GAME_PROGRESS.Chapter03_06AllConstellationsReveald);
		}

		Engine.GetCameraManager().CinematicMaskClose();
		Engine.SetTouchEnabled(true);

		behaveIsDone = true;

		// Destroying this object also ends its coroutines, including the endless flying loop.
		DestroyImmediate(butterfly);
		DestroyImmediate(this.gameObject);
	}

	IEnumerator ButterflyAnimationOpenWings()
	{
		AnimationManager.PlayAnimation(butterfly, butterglyOpenWingsAnimationClip.name);
		yield return new WaitForSeconds(butterglyOpenWingsAnimationClip.length);
		// The open-wings clip plays once, then the flying loop starts.
		StartCoroutine(ButterflyAnimationFlying());
	}

	IEnumerator ButterflyAnimationFlying()
	{
		while (true)
		{
			AnimationManager.PlayAnimation(butterfly, butterglyFlyingAnimationClip.name);
			yield return new WaitForSeconds(butterglyFlyingAnimationClip.length);
		}
	}

	IEnumerator IdleAnimation()
	{
		// Replays the idle clip back to back, one full clip length per pass.
		while (idleAnimation)
		{
			AnimationManager.PlayAnimation(baseBone, idleAnimationClip.name);
			yield return new WaitForSeconds(idleAnimationClip.length);
		}
	}
}
