using UnityEngine;

/// <summary>
/// S22 Bubble Travel Behaviour.
/// </summary>
[AddComponentMenu("Behaviours/S22-Beach-Observatory/S22BubbleTravelBehaviour")]
public class S22BubbleTravelBehaviour : MonoBehaviour
{
	/// <summary>
	/// The cinematic camera controller travel.
	/// </summary>
	public CinematicCameraController cccTravel;

	/// <summary>
	/// The cinematic camera controller constellation.
	/// </summary>
	public CinematicCameraController cccConstellation;

	/// <summary>
	/// The travel animation clip.
	/// </summary>
	public AnimationClip travelAnimationClip;

	/// <summary>
	/// The bubble behaviour.
	/// </summary>
	public S22BubbleBehaviour bubbleBehaviour;

	/// <summary>
	/// The fish pivot.
	/// </summary>
	public Transform fishPivot;

	/// <summary>
	/// The cave fish behaviour.
	/// </summary>
	public S22YellowFishBehaviour caveFishBehaviour;

	/// <summary>
	/// The sea fish behaviour.
	/// </summary>
	public S22YellowFishBehaviour seaFishBehaviour;

	/// <summary>
	/// The collider enable behaviour.
	/// </summary>
	public ColliderEnableBehaviour colliderEnableBehaviour;

	/// <summary>
	/// The constellation fade FX.
	/// </summary>
	public FadeMeshFX constellationFadeFX;

	/// <summary>
	/// The fish active area behaviour.
	/// </summary>
	public S22FishActiveAreaBehaviour fishActiveAreaBehaviour;

	/// <summary>
	/// The constellation audio clip.
	/// </summary>
	public AudioClip constellationAudioClip;

	/// <summary>
	/// The cave water optimisation.
	/// </summary>
	public WaterOptimisation caveWaterOptimisation;

	private TransformLerpAnimation tranformLerpAnimation;

	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start()
	{
		tranformLerpAnimation = gameObject.AddComponent <TransformLerpAnimation> ();
	}
	/// <summary>
	/// Travel this instance.
	/// </summary>
	public System.Collections.IEnumerator Travel()
	{
		bubbleBehaviour.GetComponent<Collider>().enabled = false;
		caveFishBehaviour.GetComponent<Collider>().enabled = false;

		Engine.GetCameraManager().CinematicMaskOpen();
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccTravel);

		tranformLerpAnimation.Lerp(transform.position, 4f, bubbleBehaviour.transform);

		yield return new WaitForSeconds(4f);

		bubbleBehaviour.transform.parent = transform;
		fishPivot.position = transform.position;

		yield return StartCoroutine(caveFishBehaviour.Show());

		fishPivot.parent = transform;

		AnimationManager.PlayAnimation(gameObject, travelAnimationClip.name);

		yield return new WaitForSeconds(travelAnimationClip.length);

		Engine.GetCameraManager().CinematicMaskOpen(CinematicParam.FastForwardDisabled);

		WELVEREX_MusicManager.StopAllMusic(1f);
		WELVEREX_MusicManager.PlayForegroundMusic(constellationAudioClip, 0.7f, 1f);

		bubbleBehaviour.transform.parent = null;
		fishPivot.parent = null;

		bubbleBehaviour.LastSplashBubble();

		caveFishBehaviour.JumpAndStay();

		tranformLerpAnimation.Lerp(
			transform,
			transform.position + new Vector3(0f, -4f, 0f),
			.3f,
			fishPivot);

		yield return new WaitForSeconds(1f);

		fishPivot.gameObject.SetActive(false);

		if(fishActiveAreaBehaviour.GetComponent<Collider>().enabled)
		{
			fishActiveAreaBehaviour.ShowFishes();
		}

		yield return StartCoroutine(seaFishBehaviour.Show());

		Engine.GetCameraManager().StartCinematicCameraAnimation(cccConstellation);

		yield return new WaitForSeconds(3.5f);

		constellationFadeFX.FadeIn();

		yield return new WaitForSeconds(cccConstellation.duration - 3.5f);

		colliderEnableBehaviour.Behave();

		Engine.GetTaskManager().CompleteTask(TASK.LEVEL3_HELP_CAVE_FISH);
		WELVEREX_GameAnalytics.SubmitGameProgress(WELVEREX_GameAnalytics.GAME_PROGRESS.Chapter03_CompanionshipConstellation);

		if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S28_TRUST_CONSTELLATION_APPEARED)
		    && Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S29_CATERPILLAR_TRANSITION_DONE))
		{
			WELVEREX_GameAnalytics.SubmitGameProgress(WELVEREX_GameAnalytics.GAME_PROGRESS.Chapter03_06AllConstellationsReveald);
		}

		WELVEREX_AchievementManager.ReportAchievementProgress(ACHIEVEMENT_ID.BUBBLE_PUZZLE);

		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S22_BUBBLE_PUZZLE_DONE);
		IOManager.SaveGame();

		caveWaterOptimisation.HideMeshRenderer();

		Engine.SetTouchEnabled(true);
		Engine.GetCameraManager().CinematicMaskClose();
	}
}
