using UnityEngine;

/// <summary>
/// This script is in oder to player intro in each chapter and also configure some things in the desser scene
/// </summary>
public class CliffInit : InteractiveObjectBehaviour
{
	public CinematicCameraController cccInit;
	public CinematicCameraController cccAirballoon;
	public CinematicCameraController cccElevatorUpInit;
	public CinematicCameraController cccElevatorBinLocationUp;
	public CinematicCameraController cccElevatorPoolLocationUp;
	public CinematicCameraController[] cccChapter1Intro;
	public CinematicCameraController[] cccChapter2Intro;

	public Transform cameraIntitLocation;

	public AudioClip vinylStopFXAudioClip;

	public LerpAnimation cameraFOVLerpAnim;

	public S12BushBehaviour joBehaviour;
	public CharacterMotionController pathElevatorBinLocation;
	public CharacterMotionController pathElevatorPoolLocation;
	public CharacterMotionController pathChapter1Intro;
	public CharacterMotionController pathChapter2Intro;
	public CharacterMotionController pathFromSmokestack;

	public Transform chapter2MiiInitLocation;

	public GameObject airballoonSystem;

	public S12CloudBehaviour cloudBehaviour;
	public S12ElevatorBasketBehaviour elevatorBasketBehaviour;

	public Transform elevatorParentPivot;

	public Light dynamicDayLight;
	public Light dynamicDawnLight;

	public MeshRenderer skydomMeshRenderer;
	public MeshRenderer moonMeshRenderer;
	public MeshRenderer windowMeshRenderer;

	public Collider[] colliders;

	public Camera introCamera;
	public Camera introSkydomCamera;
	public Transform[] introCameraLocation;
	public Transform[] introSkydomCameraLocation;
	public AnimationClip[] chapter1IntroCameraAnimationClip;

	//chapter 1
	public Transform introMiiInitLocation;

	//waterpond cinematic
	public CinematicCameraController cccPondWaterEmpty;
	public CharacterMotionController pathMiiToPond;
	public CharacterMotionController pathMiiToPondChapter1Intro;

	bool chapter2IntroInProgress = false;

	readonly Color DAWN_MOON_COLOR = new Color(192f / 255f, 1f, 190f / 255f, 1.0f);
	readonly Color DAWN_AMBIENT_LIGHT_COLOR = new Color(107f / 255f, 62f / 255f, 133f / 255f, 1.0f);
	readonly Color DAWN_WINDOW_COLOR = new Color(1.0f, 190f / 255f, 118f / 255f, 197f / 255f);

	System.Collections.IEnumerator Chapter1Intro()
	{
		Engine.GetCameraManager().CinematicMaskOpen(CinematicParam.FastForwardDisabled);

		introSkydomCamera.GetComponent<MainCameraParenting>().enabled = true;
		introCamera.enabled = true;
		Engine.GetPlayerCamera().GetComponent<Camera>().enabled = false;

		AnimationManager.PlayAnimation(introCamera.gameObject, chapter1IntroCameraAnimationClip[0].name);
		Engine.GetCameraManager().FadeOut();
		yield return new WaitForSeconds(0.2f);
		Engine.GetCharacterMotor().Move(pathChapter1Intro);
		yield return new WaitForSeconds(chapter1IntroCameraAnimationClip[0].length - 0.7f);//the motion may arrive before that animation end (the higher the magic number 0.7f), but if the digital repaint anim starts at the same time as te dialog explanation, then it will be wort (the lower it is)

		//repainted follow anim
		WELVEREX_SoundFxManager.PlaySoundFx(vinylStopFXAudioClip);
		WELVEREX_MusicManager.StopAllMusic(0.2f);
		yield return new WaitForSeconds(0.5f);

		Engine.GetDialogBallon().PopGenericExamine("D12_CHAPTER1_INTRO_2");

		yield return new WaitForSeconds(1f);

		Engine.GetDialogBallon().Hide();

		//cinematic4 camera
		Engine.GetCameraManager().CinematicMaskOpen(default(CinematicParam));
		StartCoroutine(Engine.GetCameraManager().Locate(cameraIntitLocation));
		AnimationManager.PlayAnimation(introCamera.gameObject, chapter1IntroCameraAnimationClip[1].name, 0.25f);
		yield return new WaitForSeconds(Engine.GetCharacterMotor().Move(pathMiiToPondChapter1Intro));

		WELVEREX_MusicManager.PlayForegroundMusic(MUSIC_CLIP.CHAPTER1_9, fadInTime: 0.5f);

		yield return new WaitForSeconds(0.5f);

		Engine.GetDialogBallon().Pop("D12_CHAPTER1_INTRO_3", introCamera);

		yield return new WaitForSeconds(2.8f);

		Engine.GetDialogBallon().Hide();

		yield return new WaitForSeconds(1f);

		Engine.GetDialogBallon().Pop("D12_CHAPTER1_INTRO_4", introCamera);

		yield return new WaitForSeconds(2.6f);

		Engine.GetDialogBallon().Hide();

		//water pond return cinematic
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccChapter1Intro[2]);
		Engine.GetPlayerCamera().GetComponent<Camera>().enabled = true;
		introCamera.enabled = false;
		yield return new WaitForSeconds(cccChapter1Intro[2].duration);


		Engine.GetTaskManager().AddTask(TASK.LEVEL1_CLEAN_POND);
		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S12_CHAPTER_1_INTRO_DONE);

		//final
		Engine.GetCameraManager().CinematicMaskClose();

		Engine.SetActiveCamera(Engine.GetPlayerCamera());
		InitColliders();

		IOManager.SaveGame();

		Brisatec.UI.NarrativeMenu.ShowMessage("TITLE_CHAPTER_1", "D12_CHAPTER_1_INTRO_NARRATIVE", new Color(1, 0, 0.98f));
	}

	System.Collections.IEnumerator Chapter2Intro()
	{
		WELVEREX_MusicManager.StopAllMusic(2f);
		Engine.GetCameraManager().CinematicMaskOpen();

		// move the mii to the init location
		Engine.GetCharacterMotor().Locate(chapter2MiiInitLocation);

		Engine.GetPlayerCamera().fieldOfView = 30;
		// move fp camera to the jo behaviour the "player arrives at jo bush cinematic"
		yield return StartCoroutine(Engine.GetCameraManager().Locate(cccChapter2Intro[0].cameraLocations[0].location));
		yield return new WaitForEndOfFrame();//need for the billboards to be positioned accordingly to their fp locations
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccChapter2Intro[0]);
		Engine.GetCameraManager().FadeOut();

		yield return new WaitForSeconds(cccChapter2Intro[0].duration);

		yield return new WaitForSeconds(1f);
		Engine.GetDialogBallon().Pop("D12_CHAP2_INTRO_MII_1_1");
		yield return new WaitForSeconds(2f);
		Engine.GetDialogBallon().Hide();

		yield return new WaitForSeconds(1f);
		Engine.GetDialogBallon().Pop("D12_CHAP2_INTRO_MII_1_2");
		yield return new WaitForSeconds(1f);

		// focus on bush cinematic
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccChapter2Intro[1]);

		yield return new WaitForSeconds(1.5f);
		Engine.GetDialogBallon().Hide();
		yield return new WaitForSeconds(cccChapter2Intro[1].duration - 0.5f);

		Engine.GetDialogBallon().Pop("D12_CHAP2_INTRO_MII_1_3");

		yield return new WaitForSeconds(1f);

		// done the focus on bush cinematic I need the mii at the bush, so... I stop the cinematic and use the normal code to get to the bush 
		yield return StartCoroutine(joBehaviour.WakeUp());//bush closed up and strat the mii hurt animation

		// when she wkae up and start to move, then after 2 secs I hide the first dialog that will continue while she arrives to us
		Engine.GetDialogBallon().Hide();
		yield return new WaitForSeconds(2f);

		yield return new WaitForSeconds(Engine.GetDialogBallon().Pop("D12_CHAP2_INTRO_MII_1_4"));
		yield return new WaitForSeconds(joBehaviour.PopDialogue("D12_CHAP2_INTRO_JO_1_1"));
		yield return new WaitForSeconds(joBehaviour.PopDialogue("D12_CHAP2_INTRO_JO_1_2"));
		Engine.GetDialogBallon().Hide();
		yield return new WaitForSeconds(1f);

		yield return new WaitForSeconds(Engine.GetDialogBallon().Pop("D12_CHAP2_INTRO_MII_2"));
		yield return new WaitForSeconds(joBehaviour.PopDialogue("D12_CHAP2_INTRO_JO_2"));
		Engine.GetDialogBallon().Hide();

		// go to sleep animation
		joBehaviour.GoToSleep();
		WELVEREX_MusicManager.PlayForegroundMusic(MUSIC_CLIP.CHAPTER2_5A, 0.5f, 1f, 1.5f, false, true);
		yield return new WaitForSeconds(Engine.GetDialogBallon().Pop("D12_CHAP2_INTRO_MII_3_1"));
		yield return new WaitForSeconds(Engine.GetDialogBallon().Pop("D12_CHAP2_INTRO_MII_3_2"));
		Engine.GetDialogBallon().Hide();

		// move character
		Engine.GetCharacterMotor().Move(pathChapter2Intro);

		// start the minipg camera animation and layerout on Mii
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccChapter2Intro[2]);
		chapter2IntroInProgress = true;
		cameraFOVLerpAnim.SmoothStep(30f, 60f, cccChapter2Intro[2].duration);
		yield return new WaitForSeconds(cccChapter2Intro[2].duration);

		Engine.SetActiveCamera(Engine.GetPlayerCamera());
		InitColliders();

		// add tasks
		Engine.GetTaskManager().AddTask(TASK.LEVEL2_FIND_OUT_ABOUT_U);
		Engine.GetTaskManager().AddTask(TASK.LEVEL2_WAKE_UP_JO);

		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S12_CHAPTER_2_INTRO_DONE);

		IOManager.SaveGame();

		// remove mask
		chapter2IntroInProgress = false;
		Engine.GetCameraManager().CinematicMaskClose();

		// show nerrative
		Brisatec.UI.NarrativeMenu.ShowMessage("TITLE_CHAPTER_2", "D12_CHAPTER_2_INTRO_NARRATIVE", new Color(1, 0, 0.98f));
	}

	/// <summary>
	/// Minishell2-6 and watercloset re-locating
	/// </summary>
	System.Collections.IEnumerator EmptyPondCinematic()
	{
		InitColliders();
		Engine.GetCameraManager().CinematicMaskOpen();

		//1. locate camera 1
		yield return StartCoroutine(Engine.GetCameraManager().Locate(cccPondWaterEmpty.cameraLocations[0].location));

		//2. move to location
		Engine.GetCharacterMotor().Move(pathMiiToPond);

		yield return new WaitForEndOfFrame(); //need for the billboards to be positioned accordingly to their fp locations

		//3. start animation
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccPondWaterEmpty);
		Engine.GetCameraManager().FadeOut();

		//4. wait for it to finish
		yield return new WaitForSeconds(cccPondWaterEmpty.duration);

		//5. smash toilet
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccInit);
		yield return new WaitForSeconds(cccInit.duration);

		//6. end cinematic
		Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S12_EMPTY_POND_CINEMATIC_STATE);
		IOManager.SaveGame();

		Engine.SetActiveCamera(Engine.GetPlayerCamera());

		Engine.SetTouchEnabled(true);
		Engine.GetCameraManager().CinematicMaskClose();
	}

	public override void Behave()
	{
		Engine.GetSceneManager().PreventFadeOut();
		Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S12_MII_POND_LOCATION);
		LightmapsInit();

		if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_BUSH_ATE) && !Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_CONVERSATION_BIRDY))
		{
			airballoonSystem.SetActive(true);
		}
		else
		{
			airballoonSystem.SetActive(false);
		}

		if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_EMPTY_POND_CINEMATIC_STATE))//dirty state
		{
			StartCoroutine(EmptyPondCinematic());
		}
		else if (S13RainGeneratorValveBehaviour.generateRain)
		{
			S13RainGeneratorValveBehaviour.generateRain = false;
			Rain();
		}
		else if (!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_CHAPTER_1_INTRO_DONE) && LevelManager.CurrentLevel == LEVEL.LEVEL_1)//intro1
		{
			StartCoroutine(Chapter1Intro());
		}
		else if (!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_CHAPTER_2_INTRO_DONE) && LevelManager.CurrentLevel == LEVEL.LEVEL_2)//intro2
		{
			StartCoroutine(Chapter2Intro());
		}
		else
		{
			StartCoroutine(InitPoolLocation());
		}
	}

	public void InitColliders()
	{
		for (int i = 0; i < colliders.Length; i++)
		{
			switch (i)
			{
				case 0://water pool surface
				case 1://stone1
				case 2://stone2
				case 3://water closet
				case 4://minishell2-6
					colliders[i].enabled = true;
					break;
				case 5://elevator bump
				case 6://elevator body
					colliders[i].enabled = false;
					break;
			}
		}
	}

	void LightmapsInit()
	{
		dynamicDawnLight.enabled = true;
		moonMeshRenderer.material.color = DAWN_MOON_COLOR;
		windowMeshRenderer.material.SetColor("_TintColor", DAWN_WINDOW_COLOR);
		RenderSettings.ambientLight = DAWN_AMBIENT_LIGHT_COLOR;
	}

	void Rain()
	{
		InitColliders();
		Engine.GetCameraManager().CinematicMaskOpen();
		cloudBehaviour.GenerateCloudAndRain();
	}

	void Update()
	{
		if (chapter2IntroInProgress)
		{
			if (cameraFOVLerpAnim.isAnimate)
			{
				Engine.GetPlayerCamera().fieldOfView = cameraFOVLerpAnim.currentValue;
			}
			else
			{
				if (Engine.GetPlayerCamera().fieldOfView > 40)
				{
					Engine.GetPlayerCamera().fieldOfView = 60f;
				}
			}
		}
	}

	/// <summary>
	/// Lifts to basinemnt, map, bin or mine are starting in this behave
	/// </summary>
	private System.Collections.IEnumerator InitPoolLocation()
	{
		Engine.GetCameraManager().FadeOut();
		Engine.GetCameraManager().CinematicMaskOpen();
		InitColliders();

		if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_ELEVATOR_TO_BE_UP))
		{
			Engine.GetCameraManager().StartCinematicCameraAnimation(cccElevatorUpInit);
			yield return new WaitForSeconds(3);
			StartCoroutine(elevatorBasketBehaviour.ElevatorUp());
			yield return new WaitForSeconds(6);
			Engine.GetDialogBallon().Pop("D12_ELEVATOR_RESET_1");
			yield return new WaitForSeconds(3.0f);
			Engine.GetDialogBallon().Pop("D12_ELEVATOR_RESET_2");
			yield return new WaitForSeconds(6f);
			Engine.GetDialogBallon().Hide();
			Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S12_ELEVATOR_STATE_UP);
			Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S12_ELEVATOR_TO_BE_UP);
		}
		else if (Engine.GetSceneManager().GetPrevScene() == SCENE.DESERT || Engine.GetSceneManager().GetPrevScene() == SCENE.MINE)
		{
			if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_ELEVATOR_POOL_POSITION))
			{
				Engine.GetCharacterMotor().ParentingEnable(elevatorParentPivot);
				Engine.GetCameraManager().StartCinematicCameraAnimation(cccElevatorPoolLocationUp);
				yield return StartCoroutine(elevatorBasketBehaviour.ElevatorUp());
				Engine.GetCameraManager().FadeInBlack();
				yield return StartCoroutine(elevatorBasketBehaviour.ElevatorDoorsOpen());
				StartCoroutine(elevatorBasketBehaviour.ElevatorDoorsClose());
				Engine.GetCharacterMotor().ParentingDisable();
				yield return new WaitForSeconds(0.5f);
				Engine.GetCharacterMotor().Move(pathElevatorPoolLocation);
				yield return new WaitForEndOfFrame();
				yield return new WaitForEndOfFrame();
				yield return new WaitForSeconds(Engine.GetCameraManager().FadeOutBlack());
			}
			else
			{
				Engine.GetCharacterMotor().ParentingEnable(elevatorParentPivot);
				Engine.GetCameraManager().StartCinematicCameraAnimation(cccElevatorBinLocationUp);
				yield return StartCoroutine(elevatorBasketBehaviour.ElevatorUp());
				Engine.GetCameraManager().FadeInBlack();
				yield return StartCoroutine(elevatorBasketBehaviour.ElevatorDoorsOpen());
				StartCoroutine(elevatorBasketBehaviour.ElevatorDoorsClose());
				Engine.GetCharacterMotor().ParentingDisable();
				yield return new WaitForSeconds(0.5f);
				Engine.GetCharacterMotor().Move(pathElevatorBinLocation);
				yield return new WaitForEndOfFrame();
				yield return new WaitForEndOfFrame();
				yield return new WaitForSeconds(Engine.GetCameraManager().FadeOutBlack());
			}
		}
		else
		{
            // Normal init, when the user comes for the mine, main menu or any other different that map
            Engine.GetCameraManager().StartCinematicCameraAnimation(cccInit);

			// waiting cinematic to end (including fade in-out)
			yield return new WaitForSeconds(Engine.GetCameraManager().GetCinematicControllerTotalDuration());

            // Force to show the chapter2 tasks
            if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_CONVERSATION_BIRDY) && !Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_CONVERSATION_BIRDY_DONE))
            {
                Engine.GetTaskManager().AddTask(TASK.LEVEL2_GO_TO_DUMP);
                Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S13_ENGINE_TO_BE_STOPED);
                Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S12_CONVERSATION_BIRDY_DONE);
            }

			// Bush dialog. Sometimes when the user come to this scene from different scenarios, the dialog must to be done
			if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_BUSH_INTRO) && !Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_BUSH_INTRO_DONE))
			{
				Engine.GetDialogBallon().Pop("D12_BUSH_INTRO_MI");
				yield return new WaitForSeconds(7f);
				Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S12_BUSH_INTRO_DONE);
			}
		}

		// Chapter2 only! Forcing "Chapter 1 and 2 done" status on chapter2
		if (!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_CHAPTER_2_INTRO_DONE) && LevelManager.CurrentLevel == LEVEL.LEVEL_2)
		{
			yield return new WaitForSeconds(3f);
			Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S12_CHAPTER_2_INTRO_DONE);
		}

		IOManager.SaveGame();

		Engine.SetActiveCamera(Engine.GetPlayerCamera());
		Engine.SetTouchEnabled(true);
		Engine.GetCameraManager().CinematicMaskClose();
	}
}
