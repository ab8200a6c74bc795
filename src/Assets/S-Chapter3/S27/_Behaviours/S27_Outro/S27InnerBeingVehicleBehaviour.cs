/*
 * Plays a one-time outro cinematic in which the player character and a worm talk from inside a
 * vehicle, then moves the game to the next level. StartCinematic only starts the StartIntro
 * coroutine, and a flag that is never cleared blocks a second start. StartIntro stops the music
 * and beam sounds and fades to black. Behind the black screen it swaps the player camera for
 * wormCamera, then plays the camera and vehicle animations. It then alternates two
 * camera-and-light pairs through CutToMii and CutToWorm while dialogue balloons play. It ends by
 * completing a task, reporting an achievement, fading to white and calling NextLevel.
 */
using UnityEngine;
using Brisatec;
using System.Collections;

[AddComponentMenu("Behaviours/S27-Volcano/S27InnerBeingVehicleBehaviour")]
public class S27InnerBeingVehicleBehaviour : MonoBehaviour
{
	/// <summary>
	/// AnimationManager.PlayAnimation is given only a clip's name. The system and turn-front clips
	/// are played on this object, and the lid clip on vehicleOpenAnimationBaseTrnasform.
	/// </summary>
	public AnimationClip vehicleSystemAnimationClip = null;
	public AnimationClip vehicleOpenLidAnimationClip = null;
	public AnimationClip vehicleTurnFrontAnimationClip = null;
	public AnimationClip eyeAnimationClip = null;

	public Transform vehicleOpenAnimationBaseTrnasform = null;
	public Transform vehicleEyeTransform = null;

	public GameObject worm = null;
	public AnimationClip wormIdle = null;
	public Transform wormDialoguePivot = null;

	/// <summary>
	/// CutToMii and CutToWorm switch each camera on and off together with its outro light.
	/// </summary>
	public Camera wormCamera = null;
	public Camera miiCamera = null;
	public AnimationClip wormCameraAnimationClip = null;
	public AnimationClip wormCameraTurnSideClip = null;
	public Transform wormCameraLocation = null;

	public Transform miiLocation = null;

	public Light moonLight = null;
	public Light outroWormLight = null;
	public Light outroMiiLight = null;

	public WELVEREX_ForegroundAlgorithmicMusic algorithmicMusic = null;

	public WELVEREX_AudioLayer engineAudioLayer = null;
	public WELVEREX_AudioLayer lidAudioLayer = null;

	/// <summary>
	/// StartIntro stops indices 0, 1 and 2 directly, so this array needs at least three entries or
	/// it throws IndexOutOfRangeException.
	/// </summary>
	public WELVEREX_AudioLayer [] beamsAudioLayers = null;

	/// <summary>
	/// Set to true only in StartCinematic and never reset, so the cinematic runs at most once per
	/// component instance.
	/// </summary>
	bool m_CinematiIsPlaying = false;

	/// <summary>
	/// The wait lasts as long as the float that Pop returns. The caller yields on this coroutine,
	/// so the next line waits until this balloon's time is up.
	/// </summary>
	IEnumerator Mii(string dialogueId)
	{
		yield return new WaitForSeconds(Engine.GetDialogBallon().Pop(dialogueId, miiCamera, false));
	}

	/// <summary>
	/// Same as Mii, but the balloon is anchored at wormDialoguePivot and popped for wormCamera.
	/// </summary>
	IEnumerator Worm(string dialogueId)
	{
		yield return new WaitForSeconds(Engine.GetDialogBallon().Pop(dialogueId, wormDialoguePivot, wormCamera, false));
	}

	/// <summary>
	/// Each cut turns on one camera and light pair and turns off the other, so after any call
	/// exactly one of the two outro cameras renders.
	/// </summary>
	void CutToMii()
	{
		miiCamera.enabled = true;
		outroMiiLight.enabled = true;

		wormCamera.enabled = false;
		outroWormLight.enabled = false;
	}
	void CutToWorm()
	{
		wormCamera.enabled = true;
		outroWormLight.enabled = true;

		miiCamera.enabled = false;
		outroMiiLight.enabled = false;
	}

	public void StartCinematic()
	{
		if(m_CinematiIsPlaying)
			return;
		m_CinematiIsPlaying = true;

		StartCoroutine(StartIntro());
	}

	IEnumerator StartIntro()
	{
		Engine.GetCameraManager().CinematicMaskOpen(new CinematicParam [] {CinematicParam.FastForwardDisabled});

		algorithmicMusic.Stop();
		WELVEREX_MusicManager.StopAllMusic(5.0f);

		// These fade over the same 5 s as StopAllMusic, so all earlier sound dies out together
		// while the new foreground music starts.
		beamsAudioLayers[0].Stop(5.0f);
		beamsAudioLayers[1].Stop(5.0f);
		beamsAudioLayers[2].Stop(5.0f);

		WELVEREX_MusicManager.PlayForegroundMusic(MUSIC_CLIP.CHAPTER3_WORM_VEHICLE, 0.7f, 1.0f, 0.5f, true, true);

		// Touch stays off for the rest of the cinematic. This coroutine never turns it back on and
		// ends with NextLevel.
		Engine.SetTouchEnabled(false);

		yield return new WaitForSeconds(2.0f);

		// Waits for the duration that FadeInBlack returns, plus 0.3 s, so the camera swap below
		// happens only when the screen is fully black.
		yield return new WaitForSeconds(Engine.GetCameraManager().FadeInBlack());

		yield return new WaitForSeconds(0.3f);

		wormCamera.enabled = true;
		Engine.GetPlayerCamera().enabled = false;

		// Audio is heard from wormCamera's position from here on, including during the cuts to
		// miiCamera.
		Engine.GetCameraManager().ParentAudioListenerToTransform(wormCamera.transform);

		StartCoroutine(Engine.GetCameraManager().Locate(wormCameraLocation));

		outroWormLight.enabled = true;
		moonLight.enabled = false;

		// Also makes sure miiCamera and its light are off before the fade out, even though the
		// worm pair was enabled just above.
		CutToWorm();

		// Waiting one frame lets the new camera and lights render once before the screen fades
		// back in.
		yield return new WaitForEndOfFrame();

		Engine.GetCameraManager().FadeOutBlack();

		engineAudioLayer.Play(0.8f, true);

		AnimationManager.PlayAnimation(wormCamera.gameObject, wormCameraAnimationClip.name);
		AnimationManager.PlayAnimation(this.gameObject, vehicleSystemAnimationClip.name);

		// This 8 s wait and the wait of clip length minus 8 s together span the whole worm camera
		// clip. The character is relocated 8 s in. For a 12 s clip the waits are 8 s and 4 s. With
		// a clip shorter than 8 s, the relocation happens only after the clip has ended.
		yield return new WaitForSeconds(8.0f);

		Engine.GetCharacterMotor().Locate(miiLocation);

		yield return new WaitForSeconds(wormCameraAnimationClip.length - 8.0f);

		yield return new WaitForSeconds(1.0f);

		CutToMii();

		yield return new WaitForSeconds(1.0f);

		// The worm camera is reset to its start pose while miiCamera is showing, so the jump is
		// never on screen.
		wormCamera.transform.position = wormCameraLocation.position;
		wormCamera.transform.rotation = wormCameraLocation.rotation;

		yield return new WaitForSeconds(1.0f);

		// Lowers the engine loop to 0.3 over 5 s so it sits under the dialogue.
		engineAudioLayer.FadeTo(0.3f, 5.0f);

		CutToWorm();

		yield return new WaitForSeconds(1.0f);
		
		// Assumes worm has an Animation component. Loop mode keeps the idle clip repeating through
		// the conversation.
		worm.GetComponent<Animation>().wrapMode = WrapMode.Loop;
		AnimationManager.PlayAnimation(worm, wormIdle.name);

		AnimationManager.PlayAnimation(this.gameObject, vehicleTurnFrontAnimationClip.name);
		AnimationManager.PlayAnimation(wormCamera.gameObject, wormCameraTurnSideClip.name);

		yield return new WaitForSeconds(0.5f);

		// The lid sound and lid animation start together. The coroutine waits for the lid clip's
		// full length plus 1 s before the dialogue begins.
		lidAudioLayer.Play(1.0f, false);
		AnimationManager.PlayAnimation(vehicleOpenAnimationBaseTrnasform.gameObject, vehicleOpenLidAnimationClip.name);
		yield return new WaitForSeconds(vehicleOpenLidAnimationClip.length);

		yield return new WaitForSeconds(1.0f);

		// A new CinematicParam[1] holds the enum's default value, not FastForwardDisabled.
		Engine.GetCameraManager().CinematicMaskOpen(new CinematicParam [1]);

		// START DIALOGUES
		///////////////////////////////////////////////////////////

		CutToMii();
		// Each exchange follows the same pattern: cut to the speaker, await that speaker's
		// balloons in order, then Hide so no balloon is left on screen across the cut.
		yield return StartCoroutine(Mii("D27_WORM_CONVERSATION_MII_1"));
		Engine.GetDialogBallon().Hide();

		CutToWorm();
		yield return StartCoroutine(Worm("D27_WORM_CONVERSATION_WORM_1_1"));
		yield return StartCoroutine(Worm("D27_WORM_CONVERSATION_WORM_1_2"));
		Engine.GetDialogBallon().Hide();

		CutToMii();
		yield return StartCoroutine(Mii("D27_WORM_CONVERSATION_MII_2"));
		Engine.GetDialogBallon().Hide();

		CutToWorm();
		yield return StartCoroutine(Worm("D27_WORM_CONVERSATION_WORM_2"));
		Engine.GetDialogBallon().Hide();

		CutToMii();
		// Two silent 3 s reaction shots, one of each character.
		yield return new WaitForSeconds(3.0f);

		CutToWorm();
		yield return new WaitForSeconds(3.0f);

		CutToMii();
		yield return StartCoroutine(Mii("D27_WORM_CONVERSATION_MII_3"));
		Engine.GetDialogBallon().Hide();

		CutToWorm();
		yield return StartCoroutine(Worm("D27_WORM_CONVERSATION_WORM_3_1"));
		yield return StartCoroutine(Worm("D27_WORM_CONVERSATION_WORM_3_2"));
		Engine.GetDialogBallon().Hide();

		CutToMii();
		yield return StartCoroutine(Mii("D27_WORM_CONVERSATION_MII_4"));
		Engine.GetDialogBallon().Hide();

		CutToWorm();
		yield return StartCoroutine(Worm("D27_WORM_CONVERSATION_WORM_4_1"));
		yield return StartCoroutine(Worm("D27_WORM_CONVERSATION_WORM_4_2"));
		Engine.GetDialogBallon().Hide();

		CutToMii();
		yield return StartCoroutine(Mii("D27_WORM_CONVERSATION_MII_5_1"));
		yield return StartCoroutine(Mii("D27_WORM_CONVERSATION_MII_5_2"));
		Engine.GetDialogBallon().Hide();

		CutToWorm();
		yield return StartCoroutine(Worm("D27_WORM_CONVERSATION_WORM_5"));
		Engine.GetDialogBallon().Hide();

		CutToMii();
		yield return StartCoroutine(Mii("D27_WORM_CONVERSATION_MII_6"));
		Engine.GetDialogBallon().Hide();

		CutToWorm();
		yield return StartCoroutine(Worm("D27_WORM_CONVERSATION_WORM_6"));
		Engine.GetDialogBallon().Hide();

		CutToMii();
		yield return StartCoroutine(Mii("D27_WORM_CONVERSATION_MII_7"));
		Engine.GetDialogBallon().Hide();

		CutToWorm();
		yield return StartCoroutine(Worm("D27_WORM_CONVERSATION_WORM_7_1"));
		yield return StartCoroutine(Worm("D27_WORM_CONVERSATION_WORM_7_2"));
		yield return StartCoroutine(Worm("D27_WORM_CONVERSATION_WORM_7_3"));
		yield return StartCoroutine(Worm("D27_WORM_CONVERSATION_WORM_7_4"));
		yield return StartCoroutine(Worm("D27_WORM_CONVERSATION_WORM_7_5"));
		Engine.GetDialogBallon().Hide();

		CutToMii();
		// The 2 s wait matches the 2.0f passed to SpecialAnimate, so the cut back to the worm
		// comes when the player animation ends.
		Engine.GetCharacterMotor().SpecialAnimate(PLAYER_ANIMATION.MISSING_MO_CINEMATIC_1, 2.0f);
		yield return new WaitForSeconds(2.0f);

		CutToWorm();
		yield return StartCoroutine(Worm("D27_WORM_CONVERSATION_WORM_7_6"));
		yield return StartCoroutine(Worm("D27_WORM_CONVERSATION_WORM_7_7"));
		yield return StartCoroutine(Worm("D27_WORM_CONVERSATION_WORM_7_8"));
		Engine.GetDialogBallon().Hide();

		CutToMii();
		yield return new WaitForSeconds(2.0f);

		///////////////////////////////////////////////////////////
		// END DIALOGUES

		Engine.GetTaskManager().CompleteTask(TASK.LEVEL3_FIND_YOUR_INNER_BEING);
		// Progress is recorded before the fade, so it is already reported by the time NextLevel
		// runs.
		WELVEREX_AchievementManager.ReportAchievementProgress(ACHIEVEMENT_ID.WORM_INNER_BEING);

		Engine.GetCameraManager().CinematicMaskClose();

		WELVEREX_MusicManager.StopAllMusic(5.0f);
		// Waits for the duration that Fade returns, so NextLevel is called only once the screen is
		// fully white.
		yield return new WaitForSeconds(Engine.GetCameraManager().Fade(1.0f, 2.0f, Color.white));

		Engine.GetTaskManager().NextLevel();
	}
}
