/*
 * Acts as the app's central static hub: one scene component stores itself in a static field on
 * Awake, and static methods then hand out its inspector references, registered managers and global
 * flags. Startup runs Awake, then polls until the main OBB expansion file is present, loads the
 * HUD scene additively, and initializes the multiple-actions panel. Each frame it advances the
 * game state machine. It also listens for player interactivity changes and sets touch input,
 * cursor visibility and camera rotation from them. It keeps a gameplay camera lock that takes
 * effect only in World mode.
 */
using UnityEngine;
using System.Collections;
using GooglePlayOBBSolution;
using UnityEngine.SceneManagement;
using Brisatec.Inputs;
using Brisatec.Framework;
using Brisatec.UI;
using Brisatec.Settings;
using Brisatec.IAP;
using Brisatec.TutorialSystem;
using Brisatec.Conversation;
using Prime31.MessageKit;

public class Engine : MonoBehaviour
{
    #region Variables
    /// <summary>
    /// Initial values only; Awake overwrites both with the version and edition names from the
    /// settings asset, so code reading them before Awake sees these.
    /// </summary>
    public static string VERSION = "0.1";
    public static string EDITION = string.Empty;

    #region singleton
    /// <summary>
    /// Assigned in Awake. Static accessors that read inspector fields or managers dereference it,
    /// so they must not be called before the Engine component has awoken.
    /// </summary>
    static Engine instance;
    #endregion

    #region Inspector properties    
    [SerializeField]
    bool isTestEditorMode;

    [SerializeField]
    Brisatec.Settings.AppSettings settings;
    [SerializeField]
    CharacterMotor characterMotor;
    [SerializeField]
    WELVEREX_InventoryUI inventory;
    [SerializeField]
    DialogBalloon dialogBalloon;
    [SerializeField]
    GameObjectsState gameObjectsState;
    [SerializeField]
    SceneManager sceneManager;
    [SerializeField]
    Camera guiCamera;
    [SerializeField]
    Underwater underwater;
    #endregion

    #region Manager

    /// <summary>
    /// Managers without inspector fields. Three are handed in at runtime through the Set methods
    /// below, while the game state manager and purchase manager are created in Awake.
    /// </summary>
    MultipleActionsUIManager multipleActionsUIManager;
    TaskManager taskManager;
    GameStateManager gameStateManager;
    CameraManager cameraManager;
    IAPManager m_IAPManager;

    /// <summary>
    /// Returns null instead of throwing when no Engine has awoken yet, unlike the other
    /// instance-backed accessors.
    /// </summary>
    public static Brisatec.Settings.AppSettings Settings { get { return instance == null ? null : instance.settings; } }
    public static bool IsTestEditorMode { get { return instance.isTestEditorMode; } } 

    /// <summary>
    /// Like the task and camera setters below, keeps the first manager registered and silently
    /// ignores later calls.
    /// </summary>
    public static void SetMultipleActionsUIManager(MultipleActionsUIManager manager)
    {
        if (instance.multipleActionsUIManager == null)
        {
            instance.multipleActionsUIManager = manager;
        }
    }

    public static void SetTaskManager(TaskManager manager)
    {
        if (instance.taskManager == null)
        {
            instance.taskManager = manager;
        }
    }

    public static void SetCameraManager(CameraManager manager)
    {
        if (instance.cameraManager == null)
        {
            instance.cameraManager = manager;
        }
    }
    #endregion

    #region Layers
    public const int INTERACTIVE_OBJECT_LAYER = 8;
    public const int INVENTORY_ITEM_LAYER = 11;
    public const float GUI_Y_WORLD_POSITION = -200f;
    #endregion

    #region  Device types
    static iOSDeviceType iOSDevice;
    static DEVICE_GENERATION deviceGeneration;
    #endregion

    #region Cameras
    /// <summary>
    /// SetActiveCamera shifts the current camera into prevActiveCamera, so these two hold the last
    /// two cameras passed in.
    /// </summary>
    static Camera prevActiveCamera = null;

    static bool invertLookAxis = false;

    static bool touchEnabled = false;
    static bool tutorialEnabled = true;
    static bool tapIndicatorEnabled = false;
    static bool debuggingMode = false;
    static Camera currentActiveCamera = null;
    /// <summary>
    /// Stored lock request; it reaches the camera manager only through UpdateGameplayCamera, which
    /// runs immediately in World mode or when World mode is next entered.
    /// </summary>
    static bool gameplayCameraLocked = false;
    #endregion

    public static System.Action<bool> OnProductStatusChange;

    #endregion

    #region App entry point

    /// <summary>
    /// Order matters here: instance must be assigned before Settings is read, because the Settings
    /// property returns null until then and the VERSION line would throw.
    /// </summary>
    void Awake()
    {
        ApplicationInfo.Init();

        instance = this;

        VERSION = Settings.GooglePlayVersion;
        EDITION = Settings.FullEditionName;

        m_IAPManager = new IAPManager();
        m_IAPManager.onProductStatusChange += this.onProductStatusChange;

        // Constructing the state manager enters the Init state and creates the one
        // PlayerInteractivityManager that may exist, so a second Engine awaking would throw here.
        gameStateManager = new GameStateManager();

        // From here on, mode changes drive touch, cursor and camera rotation through
        // onPlayerInteractivityModeChange.
        PlayerInteractivityManager.onPlayerInteractivityModeChange += this.onPlayerInteractivityModeChange;

        debuggingMode = false;

        OBBManager.Init();
        OBBManager.CheckOBB();
        StartCoroutine(WaitForOBBToDownload());
    }

    /// <summary>
    /// Polls every half second in scaled time, logging each wait, with no timeout; the HUD load
    /// starts only after HasMainOBB turns true.
    /// </summary>
    IEnumerator WaitForOBBToDownload()
    {
        while (!OBBManager.HasMainOBB)
        {
            yield return new WaitForSeconds(0.5f);
            Debug.Log("Waiting for OBB");
        }

        StartCoroutine(LoadHUD(OnLoadHUD));
    }

    IEnumerator LoadHUD(System.Action callback)
    {
        string HUDSceneName = "Mobile HUD";

        yield return UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(HUDSceneName, LoadSceneMode.Additive);

        // The two extra frames after the additive load completes let startup code in the loaded
        // scene run before the callback uses the managers.
        yield return null;
        yield return null;

        callback();
    }

    /// <summary>
    /// Assumes SetMultipleActionsUIManager has been called by this point; until this runs, the
    /// device type and generation getters return their enum defaults.
    /// </summary>
    void OnLoadHUD()
    {
        MultipleActionsManagerInit();
        iOSDevice = ApplicationInfo.iOSDeviceType;
        deviceGeneration = ApplicationInfo.DeviceGeneration;
    }
    #endregion    
    #region Purchase
    /// <summary>
    /// Reports ownership as true unconditionally; the purchase manager's status is not consulted
    /// here.
    /// </summary>
    public static bool HasProduct
    {
        get
        {
            return true;
        }
    }

    public static bool IAPHasInitialized
    {
        get
        {
            return instance.m_IAPManager.HasInitialized;
        }
    }

    public static void InitialisePurchase()
    {
        instance.m_IAPManager.Purchase();
    }

    /// <summary>
    /// Relays the purchase manager's status change to the static OnProductStatusChange delegate.
    /// </summary>
    void onProductStatusChange(bool value)
    {
        OnProductStatusChange(value);
    }

    #endregion


    #region  Game state commands
    /// <summary>
    /// The current game state decides whether the command causes a transition; states ignore
    /// commands they do not handle.
    /// </summary>
    public static void TransitionCommand(GameStateCommand command)
    {
        instance.gameStateManager.OnTransitionCommand(command);
    }

    #endregion
    void MultipleActionsManagerInit()
    {
        multipleActionsUIManager.Init(UIImageType.CloseActionPanelButton.GetSprite());
    }
    public static void OpenMultipleActionsPanel(MultipleActionsData data)
    {
        instance.multipleActionsUIManager.Open(data);
    }

    public static void CloseMultipleActionPanel()
    {
        instance.multipleActionsUIManager.Close();
    }

    public static iOSDeviceType GetiOSDeviceType()
    {
        return iOSDevice;
    }

    public static DEVICE_GENERATION GetDeviceGeneration()
    {
        return deviceGeneration;
    }

    /// <summary>
    /// Returns NORMAL regardless of the device.
    /// </summary>
    public static DEVICE_SCREEN_SZIE GetDeviceScreenSize()
    {
        return DEVICE_SCREEN_SZIE.NORMAL;
    }

    public static CameraManager GetCameraManager() { return instance.cameraManager; }
    public static CharacterMotor GetCharacterMotor() { return instance.characterMotor; }
    public static WELVEREX_InventoryUI GetInventory() { return instance.inventory; }
    public static DialogBalloon GetDialogBallon() { return instance.dialogBalloon; }
    public static GameObjectsState GetGameObjectsState() { return instance.gameObjectsState; }
    public static SceneManager GetSceneManager() { return instance.sceneManager; }
    public static TaskManager GetTaskManager() { return instance.taskManager; }

    public static Camera GetGUICamera() { return instance.guiCamera; }
    public static Camera GetPlayerCamera() { return instance.cameraManager.PlayerCamera; }
    public static Transform GetPlayerCameraLookAtPivot() { return instance.cameraManager.PlayerCameraLookAtPivot; }
    public static Underwater GetUnderwaterFX() { return instance.underwater; }

    public static bool GetInvertLookAxis()
    {
        return invertLookAxis;
    }

    public static void SetInvertLookAxis(bool enabled)
    {
        invertLookAxis = enabled;
    }

    public static Camera GetActiveCamera() { return currentActiveCamera; }
    /// <summary>
    /// Logs an error when no previous camera exists, but still returns the null value.
    /// </summary>
    public static Camera GetPrevActiveCamera() { if (prevActiveCamera == null)
            Debug.LogError("NULL PREV ACTIVE CAMERA"); return prevActiveCamera; }

    /// <summary>
    /// Example: calling with A then B leaves current B and previous A; calling with B again makes
    /// both B.
    /// </summary>
    public static void SetActiveCamera(Camera _camera)
    {
        prevActiveCamera = currentActiveCamera;
        currentActiveCamera = _camera;
    }

    /// <summary>
    /// Locking outside World mode only records the flag; the camera manager is updated when World
    /// mode is entered.
    /// </summary>
    public static void LockGameplayCamera()
    {
        gameplayCameraLocked = true;

        // If the game has already started - update the camera state straight away
        if (PlayerInteractivityManager.PlayerInteractivityMode == PlayerInteractivityMode.World)
            instance.UpdateGameplayCamera();
    }

    public static void UnlockGameplayCamera()
    {
        gameplayCameraLocked = false;

        // If the game has already started - update the camera state straight away
        if (PlayerInteractivityManager.PlayerInteractivityMode == PlayerInteractivityMode.World)
            instance.UpdateGameplayCamera();
    }

    /// <summary>
    /// Camera rotation is on exactly when the gameplay camera is not locked.
    /// </summary>
    void UpdateGameplayCamera()
    {
        GetCameraManager().RotationState = !gameplayCameraLocked;
    }
    #region PlayerInteractivityManager events

    /// <summary>
    /// Every handled mode enables touch except None, and only World can turn camera rotation on,
    /// subject to the lock flag; unlisted modes change nothing.
    /// </summary>
    void onPlayerInteractivityModeChange(PlayerInteractivityMode mode)
    {
        switch (mode)
        {
            case PlayerInteractivityMode.None:
                setTouchEnabled(false);
                GetCameraManager().RotationState = false;
                break;
            case PlayerInteractivityMode.MainMenuUI:
                setTouchEnabled(true);
                GetCameraManager().RotationState = false;
                break;
            case PlayerInteractivityMode.InGameUI:
                setTouchEnabled(true);
                GetCameraManager().RotationState = false;
                break;
            case PlayerInteractivityMode.World:
                setTouchEnabled(true);
                UpdateGameplayCamera();
                break;
            case PlayerInteractivityMode.Conversation:
                setTouchEnabled(true);
                GetCameraManager().RotationState = false;
                break;
            case PlayerInteractivityMode.MultipleActions:
                setTouchEnabled(true);
                GetCameraManager().RotationState = false;
                break;
            default:
                break;
        }
    }
    #endregion

    public static bool IsTouchEnabled()
    {
        return touchEnabled;
    }

    /// <summary>
    /// Ignored unless the game state is Play, so other states keep the touch setting chosen by the
    /// interactivity handler.
    /// </summary>
    public static void SetTouchEnabled(bool enable)
    {
        if (instance.gameStateManager.GameState == GameState.Play)
        {
            instance.setTouchEnabled(enable);
        }
    }

    /// <summary>
    /// Unconditional internal setter; after it runs, cursor visibility always matches the touch
    /// flag.
    /// </summary>
    private void setTouchEnabled(bool enable)
    {
        touchEnabled = enable;
        if (enable)
        {
            CursorManager.showCursor = true;

        }
        else
        {
            CursorManager.showCursor = false;
        }
    }

    /// <summary>
    /// Waits until the end of the current frame before enabling touch.
    /// </summary>
    IEnumerator setTouchEnabledTheNextFrame()
    {
        yield return new WaitForEndOfFrame();
        setTouchEnabled(true);
    }


    public static bool IsTutorialEnabled()
    {
        return tutorialEnabled;
    }

    public static void SetTutorialEnabled(bool enable)
    {
        tutorialEnabled = enable;
    }

    public static bool IsTapIndicatorEnabled()
    {
        return tapIndicatorEnabled;
    }

    public static void SetTapIndicatorEnabled(bool enable)
    {
        tapIndicatorEnabled = enable;
    }

    public static bool IsDebuggingMode()
    {
        return debuggingMode;
    }

    public static void SetDebuggingMode(bool enable)
    {
        debuggingMode = enable;
    }

    public static event System.Action onResetGame;
    /// <summary>
    /// Save files are deleted and levels locked before the settings slot is saved. Achievements are
    /// then optionally reset with an analytics event, and onResetGame fires last so listeners see
    /// the cleared data.
    /// </summary>
    public static void ResetGame(bool resetAchievements)
    {
        // delete saves(1 - 6)
        IOManager.DeleteSaveGameFiles();
        // lock levels
        LevelManager.LockAllLevels();
        // delete general data save(0)
        IOManager.SaveGame(LEVEL.SETTINGS);

        // delete achievements
        if (resetAchievements)
        {
            WELVEREX_AchievementManager.ResetAllAchievements();
            WELVEREX_GameAnalytics.SubmitSettingsAnalytics(WELVEREX_GameAnalytics.SETTINGS_ANALYTICS.ResetGame);
        }

        // Globally notify that the game has been reset
        if (onResetGame != null)
        {
            onResetGame();
        }
    }


    /// <summary>
    /// Drives the current game state each frame; ToPlay's frame counter advances only through this
    /// call.
    /// </summary>
    void Update()
    {
        gameStateManager.Update();
    }
}
