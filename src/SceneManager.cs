/*
 * Changes the playable scene. It fades the screen to the panel colour and resets the camera,
 * character and effects. It then unloads every scene it loaded additively before, loads the target
 * scene additively by build index, makes that scene active and places the camera and player at the
 * requested location. Start fills the map from SCENE to build index, so ChangeScene works only
 * after Start has run. Each additive load is recorded in sceneUnloadIndexList, and the next change
 * unloads and clears that list. The fade colour and the fade-out suppression flag last for one
 * change only: each load resets both.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using System.Collections;
using System.Collections.Generic;

using Prime31.MessageKit;


using WELVEREX.FX.AdditiveScenes;

public class SceneManager : MonoBehaviour 
{
    /// <summary>
    /// Invoked after the old scenes unload and before unused assets are freed and the new scene
    /// loads.
    /// </summary>
    public System.Action OnLevelChange;

    /// <summary>
    /// Every loaded scene must contain an object with this name that has an
    /// InteractiveObjectBehaviour. GameObject.Find returns null otherwise, and the Behave call then
    /// throws.
    /// </summary>
    const string INIT_GAME_OBJECT_NAME = "_INIT";

    SCENE currentScene = SCENE.NULL;
	/// <summary>
	/// Dictionary.Add throws if the edition list names a scene twice.
	/// </summary>
	Dictionary<SCENE, int> sceneDictionary;
	int sceneDictionaryIndex;

	LOCATION currentLocation;
	
	Color fadePanelColor = Color.black;

	SCENE prevScene;

	bool preventFadeOut;

    // Use this for initialization
	void Start () 
	{
		sceneDictionary = new Dictionary<SCENE, int>();
		sceneDictionary.Clear();
		// Numbering starts at 1, so list entry i maps to build index i+1. The third listed scene,
		// for example, loads build index 3, and index 0 is never assigned.
		sceneDictionaryIndex = 1;
		
		for(int i=0; i<Engine.Settings.DefaultEditionSceneList.sceneList.Count; i++)
			AddScene(Engine.Settings.DefaultEditionSceneList.sceneList[i]);

		currentScene = SCENE.NULL;
		prevScene = SCENE.NULL;
	}

	void AddScene(SCENE scene)
	{
		sceneDictionary.Add(scene, sceneDictionaryIndex);
		sceneDictionaryIndex++;
	}

	public SCENE GetCurrentScene()
	{
		return currentScene;
	}

	public SCENE GetPrevScene()
	{
		return prevScene;
	}

	public LOCATION GetCurrentLocation()
	{
		return currentLocation;
	}

	public void SetChangeSceneFadeColor(Color color)
	{
		fadePanelColor = color;
	}

	public void PreventFadeOut()
	{
		preventFadeOut = true;
	}

    /// <summary>
    /// Scenes are unloaded in the order they were added here.
    /// </summary>
    List<Scene> sceneUnloadIndexList = new List<Scene>();

	/// <summary>
	/// Set when a change is redirected to the main menu, then cleared after that load posts
	/// SHOW_PURCHASE_PANEL.
	/// </summary>
	bool m_OpenPurchaseMenu;

	/// <summary>
	/// Enum comparisons follow declaration order. On a level after LEVEL_1 without the product, any
	/// scene declared after CORRIDOR_4 is replaced by MAIN_MENU with saving turned off.
	/// </summary>
	public void ChangeScene(SCENE scene, LOCATION location, bool enableSaveGame = true)
	{
		m_OpenPurchaseMenu = false;
		
		//Check for advanced scenes
		if(LevelManager.CurrentLevel > LEVEL.LEVEL_1 && !Engine.HasProduct && scene > SCENE.CORRIDOR_4)
		{
			m_OpenPurchaseMenu = true;
			StartCoroutine (changeSceneCoroutine(SCENE.MAIN_MENU, LOCATION.DEFAULT_LOCATION, false));
			return;
		}

		StartCoroutine (changeSceneCoroutine(scene, location, enableSaveGame));
	}
	
    IEnumerator changeSceneCoroutine(SCENE scene, LOCATION location, bool enableSaveGame)
	{
		Engine.TransitionCommand(GameStateCommand.ChangeScene);

        WELVEREX_AudioManager.FadeOutAudioChannel(WELVEREX_AUDIO_CHANNEL.ENVIRONMENTAL, Engine.GetCameraManager().GetBlackFadePanelDuration());
		// FadeIn returns how long the fade takes. Waiting that long keeps the teardown below
		// hidden behind the panel.
		yield return new WaitForSeconds (Engine.GetCameraManager ().FadeIn (fadePanelColor));
	
        Engine.GetCharacterMotor().StopMoving();
        Engine.GetCameraManager().StopCinematicCameraAnimation();

        StopExtraEffects();

        Engine.GetCameraManager().smoothFollow.Smooth = false;

        // A change to SCENE.NULL saves before currentScene is overwritten.
        if(scene == SCENE.NULL && enableSaveGame)
		{
			IOManager.SaveGame();
		}

		prevScene = currentScene;
		currentScene = scene;
		currentLocation = location;
		
		// Scenes declared after CORRIDOR_4 save after currentScene, prevScene and the location
		// already point at the target.
		if(scene > SCENE.CORRIDOR_4 && enableSaveGame)
			IOManager.SaveGame ();

		Language.LoadSceneDictionary (scene);

        HintSystem.Init(LevelManager.CurrentLevel, scene);

        yield return StartCoroutine (unloadScenes (scene));
	}

    void StopExtraEffects()
    {
        // Puts the shared camera and time scale back to fixed defaults: scale 1, clip planes 0.3
        // to 1000, field of view 60, and depth-only clearing.
        FastForwardManager.customTimeScale = 1;

        Engine.GetPlayerCamera().nearClipPlane = 0.3f;
        Engine.GetPlayerCamera().farClipPlane = 1000.0f;
        Engine.GetPlayerCamera().fieldOfView = 60;
        Engine.GetPlayerCamera().clearFlags = CameraClearFlags.Depth;

        Engine.GetCameraManager().ParentingDisable();
        Engine.GetCameraManager().EnableCameraLookAt();
        Engine.GetCameraManager().DisableAudioListenerParenting();

        Engine.GetUnderwaterFX().StopUnderWaterProjection();

        Engine.GetCharacterMotor().ParentingDisable();
        Engine.GetCharacterMotor().GetComponent<CharacterBehaviour>().SetSkinMesh();
        Engine.GetCharacterMotor().StopSpecialAnimation();
        
        Engine.GetDialogBallon().Hide();
        Engine.GetDialogBallon().AutoHideEnable();
    }

    /// <summary>
    /// The order is: unload the recorded scenes one at a time, raise OnLevelChange, free unused
    /// assets, force a garbage collection, then load the target scene.
    /// </summary>
    IEnumerator unloadScenes(SCENE scene)
    {
        for (int i = 0; i < sceneUnloadIndexList.Count; i++)
        {
            yield return UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync(sceneUnloadIndexList[i]);
        }

        // The list is cleared only after every unload has finished, so each recorded scene is
        // unloaded once.
        sceneUnloadIndexList.Clear();

        if (OnLevelChange != null)
            OnLevelChange();

        yield return Resources.UnloadUnusedAssets();

        System.GC.Collect();
        
        yield return StartCoroutine (loadSceneAdditiveAsync (scene) );
    }

    /// <summary>
    /// Scenes loaded through this method also join the unload list, so the next ChangeScene removes
    /// them.
    /// </summary>
    public void LoadSceneAdditive(string sceneName)
    {
        StartCoroutine(loadSceneAdditiveCoroutine(sceneName));
    }

    IEnumerator loadSceneAdditiveCoroutine(string sceneName)
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName, UnityEngine.SceneManagement.LoadSceneMode.Additive);
        // LoadScene finishes in the following frame, so the scene is looked up by name only after
        // a one-frame yield.
        yield return null;
        var unityScene = UnityEngine.SceneManagement.SceneManager.GetSceneByName(sceneName);
        sceneUnloadIndexList.Add(unityScene);
    }

    IEnumerator loadSceneAdditiveAsync(SCENE scene)
    {
        Engine.GetDialogBallon().Hide();

		// Throws KeyNotFoundException for any scene missing from the edition list.
		int sceneIndex = sceneDictionary[scene];
        yield return UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneIndex, LoadSceneMode.Additive);

		if(m_OpenPurchaseMenu)
		{
			MessageKit.post(ENGINE_EVENTS.SHOW_PURCHASE_PANEL);
			m_OpenPurchaseMenu = false;
		}

		yield return new WaitForEndOfFrame ();

        var unityScene = UnityEngine.SceneManagement.SceneManager.GetSceneByBuildIndex(sceneIndex);
        sceneUnloadIndexList.Add(unityScene);
        // Making the scene active means the objects instantiated below are placed in it.
        UnityEngine.SceneManagement.SceneManager.SetActiveScene(unityScene);

		yield return new WaitForEndOfFrame ();
		
		MessageKit.post (ENGINE_EVENTS.INSTANTIATE_GAME_OBJECTS);

		// Each entry pairs a resource name with a state flag name. The prefab at
		// "GameObjects/<level>/<name>" is created only while that flag is unset.
		foreach (string[] goResource in LevelManager.GetScenesResources(scene))
		{
			if(!Engine.GetGameObjectsState().GetState ((FLAG_STATE_ID)System.Enum.Parse (typeof (FLAG_STATE_ID), goResource[1])))
				Instantiate (Resources.Load("GameObjects/" + LevelManager.CurrentLevel.ToString() + "/" + goResource[0]));
		}

		// The loaded scene must hold an object named after the location with a LocationController,
		// or this line throws.
		LocationController locationController = GameObject.Find (currentLocation.ToString()).GetComponent<LocationController>();
		Engine.GetPlayerCamera ().transform.position = locationController.cameraInitPosition.position; 
		Engine.GetPlayerCameraLookAtPivot ().transform.position = locationController.cameraInitLookAtPositio.position;
		Engine.GetPlayerCamera().enabled = true;
		Engine.GetCharacterMotor().Locate (locationController.playerInitTransform);
		
		WELVEREX.FX.Lighting.LightmapManager.Init();

        yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();

		// Smoothing has been off since the change began and only comes back two frames after the
		// camera and player are placed.
		Engine.GetCameraManager().smoothFollow.Smooth = true;
		
		// The flag is cleared here, before Behave runs and before the check below. Only a
		// PreventFadeOut call made during Behave keeps the screen covered.
		preventFadeOut = false;
		
		//Gameplay State
		if(Engine.Settings.IsMainMenuScene(currentScene))
			Engine.TransitionCommand(GameStateCommand.OpenMainMenu);
		else
			Engine.TransitionCommand(GameStateCommand.PlayMode);
		
        GameObject.Find(INIT_GAME_OBJECT_NAME).GetComponent<InteractiveObjectBehaviour>().Behave();         
        
		WELVEREX_AudioManager.FadeInAudioChannel(WELVEREX_AUDIO_CHANNEL.ENVIRONMENTAL, Engine.GetCameraManager().GetBlackFadePanelDuration());

		if(!preventFadeOut)
			yield return new WaitForSeconds (Engine.GetCameraManager().FadeOut(fadePanelColor));
		// Resets the colour to black, so a colour passed to SetChangeSceneFadeColor applies to a
		// single change.
		fadePanelColor = Color.black;
	}
}
