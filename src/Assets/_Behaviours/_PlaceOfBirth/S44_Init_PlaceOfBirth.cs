/*
 * Drives the place-of-birth chapter from intro to exit. Behave locks the camera, inventory and
 * touch, then starts Intro, which walks the character in, runs the scripted camera shots and
 * music, and turns touch back on. After the egg's last break step, GoToCrystalls moves the
 * character on and starts gameplay. Outro takes a crystal duration, plays the ending flight and
 * changes to the credits scene. It fades and stops the loop layer that Intro stores, so it relies
 * on Intro having run.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S44-Place Of Birth/S44_Init_PlaceOfBirth")]

public class S44_Init_PlaceOfBirth : InteractiveObjectBehaviour {
	public Color ambientLightColor;
	public Camera sceneCamera;
	public AnimationClip sceneCameraIntroAnimationClip,sceneCameraMoCloseUpAnimationClip;
	public S44LeafBehaviour leafBehaviour;
	public Transform miiCloseUpPlayerCameraLocation,moCloseUpSceneCameraLocation,eggCloseUpSceneCameraLocation, miiClimbPlayerCameraLocation;
	public CinematicCameraController cccStartGameplay,cccAfterCredits,cccFlyingBoat;
	public S44MoBehaviour moBehaviour;
	public S44ChildBehaviour yellowMaleBehaviour,orangeMaleBehaviour,pinkFemaleBehaviour;
	public GameObject eggsParent;
	
	public TransformLerpAnimation flyingBoatTransformLerpAnimation;
	public Transform flyingBoatInitLocation,flyingBoatDestination,flyingBoatMiiLocation,flyingBoatMoLocation;
	public FadeMeshFX beyondthosehillsFadeMeshFX;
	public CharacterMotionController pathFromCave,pathCloseUp,pathClimbOn,pathHide;
	
	public AudioClip introMusicAudioClip,loopMusicAudioClip,outroMusicAudioClip;
	
	/// <summary>
	/// Added in Start. While it animates, Update copies its current value into the player camera's
	/// field of view.
	/// </summary>
	private LerpAnimation fovLerpFX; 
	/// <summary>
	/// Set by Intro and faded and stopped by Outro.
	/// </summary>
	private WELVEREX_AudioLayer loopMusicAudioLayer;
	
	void Start () {
		RenderSettings.ambientLight = ambientLightColor;
		RenderSettings.ambientEquatorColor = ambientLightColor;
		RenderSettings.ambientSkyColor = ambientLightColor;
		fovLerpFX = gameObject.AddComponent<LerpAnimation>();
		beyondthosehillsFadeMeshFX.HideInstantly();
	}
	
	public override void  Behave ()
	{
		WELVEREX_GameAnalytics.SubmitGameProgress(WELVEREX_GameAnalytics.GAME_PROGRESS.Chapter04_PlaceOfBirth);
		Engine.GetSceneManager().PreventFadeOut();
		Engine.SetActiveCamera(Engine.GetPlayerCamera());
		Engine.LockGameplayCamera();
		Engine.GetInventory().LockInventory();
		Engine.SetTouchEnabled(false);
		StartCoroutine(Intro());
	}
	
	/// <summary>
	/// After either cut, only one of the two cameras is enabled.
	/// </summary>
	private void CutToSceneCamera(float fieldOfView){
		sceneCamera.fieldOfView = fieldOfView;
		sceneCamera.enabled = true;
		Engine.GetPlayerCamera().enabled = false;
	}
	
	private void CutToPlayerCamera(float fieldOfView){
	
		Engine.GetPlayerCamera().fieldOfView = fieldOfView;
		Engine.GetPlayerCamera().enabled = true;
		sceneCamera.enabled = false;
	}
	
	private void SceneCameraLocate(Transform _transform){
		sceneCamera.transform.position = _transform.position;
		sceneCamera.transform.rotation = _transform.rotation;
	}
	
	public IEnumerator Outro (float crystalDuration){
		WELVEREX_MusicManager.PlayForegroundMusic(outroMusicAudioClip,1f,1f,5f,false,true);
		// Lowers the loop to 0.7 over 5 s while the outro music comes in.
		loopMusicAudioLayer.FadeTo(0.7f,5f);
		yield return new WaitForSeconds(crystalDuration);
		
		 
		 
		beyondthosehillsFadeMeshFX.FadeToAlpha(3f, 0.63f);
		Engine.GetCharacterMotor().Move(pathHide);
		moBehaviour.Parenting(flyingBoatMoLocation);
		yellowMaleBehaviour.Hide();
		orangeMaleBehaviour.Hide();
		pinkFemaleBehaviour.Hide();
		eggsParent.SetActive(false);
		yield return new WaitForSeconds(5f);
		 
		Engine.GetCharacterMotor().ParentingEnable(flyingBoatMiiLocation);
		 
		beyondthosehillsFadeMeshFX.FadeOut(3f);
		loopMusicAudioLayer.Stop(29f);
		flyingBoatTransformLerpAnimation.Locate(flyingBoatInitLocation);

		Engine.GetCameraManager().StartCinematicCameraAnimation(cccAfterCredits);
		// Tweens the field of view from its current value to 60 over the camera animation's
		// duration. Update applies each step.
		fovLerpFX.SmoothStep(Engine.GetPlayerCamera().fieldOfView,60,cccAfterCredits.duration);
		// The boat starts 2 s before the camera animation ends. The next shot then begins 1 s
		// after that end (duration - 2 + 3).
		yield return new WaitForSeconds(cccAfterCredits.duration-2);
		// With smoothing off, the boat moves to its destination without easing.
		flyingBoatTransformLerpAnimation.smooth = false;
		flyingBoatTransformLerpAnimation.Lerp(flyingBoatDestination,20);
		yield return new WaitForSeconds(3);
		 
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccFlyingBoat);
		yield return new WaitForSeconds(cccFlyingBoat.duration);
		yield return new WaitForSeconds(Engine.GetCameraManager().FadeInBlack(3f));
		 
		WELVEREX_AchievementManager.ReportAchievementProgress(ACHIEVEMENT_ID.CHAPTER_4_COMPLETED);
		Engine.GetSceneManager().ChangeScene(SCENE.CREDITS_SCENE,LOCATION.DEFAULT_LOCATION, false);
	}
	
	private IEnumerator Intro(){
		Engine.GetCameraManager().CinematicMaskOpen(new CinematicParam[]{CinematicParam.FastForwardDisabled});
		CutToSceneCamera(60f);
	    // Started without waiting, so this camera move runs alongside the rest of the intro.
	    StartCoroutine(Engine.GetCameraManager().Locate(miiCloseUpPlayerCameraLocation));
		// One frame passes before the character starts moving.
		yield return null;
		Engine.GetCharacterMotor().Move(pathFromCave);
		
		AnimationManager.PlayAnimation(sceneCamera.gameObject,sceneCameraIntroAnimationClip.name);
		StartCoroutine(leafBehaviour.Flight());

		yield return new WaitForSeconds(Engine.GetCameraManager().FadeOut(1f));

		
		WELVEREX_MusicManager.PlayForegroundMusic(introMusicAudioClip,0.8f,1f,2f,false,true);
		// The returned layer is kept for Outro.
		loopMusicAudioLayer = WELVEREX_MusicManager.PlayForegroundMusic(loopMusicAudioClip,0.8f,1f,20f,true,true);
		yield return new WaitForSeconds(9f);
		
		// Rotate to Mii
		moBehaviour.RotateToMiiForFirstTime();
		// Together with the next wait, 3.2 s pass between the turn and the walk.
		yield return new WaitForSeconds(2f);
		
		yield return new WaitForSeconds(1.2f);
		
		// Mii walks forward
		Engine.GetCharacterMotor().Move(pathCloseUp);
		yield return new WaitForSeconds(1.5f);
		
		// Play Cutscene camera moCloseUp
		AnimationManager.PlayAnimation(sceneCamera.gameObject,sceneCameraMoCloseUpAnimationClip.name);
		yield return new WaitForSeconds(1f);
		yellowMaleBehaviour.YellowMaleIntro();
		yield return new WaitForSeconds(0.1f);
		orangeMaleBehaviour.OrangeMaleIntro();
		yield return new WaitForSeconds(sceneCameraMoCloseUpAnimationClip.length);
		
		Engine.SetActiveCamera(sceneCamera);

		// Release touch
		Engine.SetTouchEnabled(true);
		
		Engine.GetCameraManager().CinematicMaskClose();
		
		// Waits for the player camera to reach the climb position before calling
		// LocateWhenMiiClimbs.
		yield return StartCoroutine(Engine.GetCameraManager().Locate(miiClimbPlayerCameraLocation));
		moBehaviour.LocateWhenMiiClimbs();
	}
	public IEnumerator GoToCrystalls(){
		// Reached from the egg's last break step. It cuts back to the player camera at a field of
		// view of 33 before the climb.
		CutToPlayerCamera(33f);
		Engine.GetCharacterMotor().Move(pathClimbOn);
		yield return new WaitForSeconds(1f);
		pinkFemaleBehaviour.FemaleIntro();
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccStartGameplay);
		
		yield return new WaitForSeconds(cccStartGameplay.duration);
		// When the start-gameplay shot ends, the player camera becomes active again and touch
		// returns.
		Engine.SetActiveCamera(Engine.GetPlayerCamera());
		Engine.SetTouchEnabled(true);
		Engine.GetCameraManager().CinematicMaskClose();
	}
	
	
	void  Update (){
		// Writes only while the tween runs. Outside the tween, the camera's field of view is left
		// alone here.
		if(fovLerpFX.isAnimate){
				Engine.GetPlayerCamera().fieldOfView = fovLerpFX.currentValue;
		}
	}
}
