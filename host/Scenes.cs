// The scenes of the build, made as Unity would load them from their scene files: the objects the game's classes look
// up on the way from the start to the main menu or the first scene of a new game, with their inspector references;
// art is blank. The build list: the boot scene (index 0), every scene of the settings' scene list at its position + 1
// (as the game's SceneManager counts), then "Mobile HUD", which Engine loads additively. Scenes without a builder here
// load empty.
using System;
using System.Collections.Generic;
using Brisatec.Conversation;
using Brisatec.Inputs;
using Brisatec.UI;
using dorvoVan.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using WELVEREX.Analytics;

namespace Host
{
    public static class Scenes
    {
        public const string BOOT_SCENE = "BOOT";
        public const string HUD_SCENE = "Mobile HUD";

        private const float SPLASH_SCREEN_DURATION = 2f;
        private const float SUPER_TITLE_DURATION = 3f;
        private const float WALK_CLIP_LENGTH = 1f;

        public static void Register(string statsServer)
        {
            List<string> buildList = new List<string> { BOOT_SCENE };
            foreach (SCENE scene in Assets.SceneList)
            {
                buildList.Add(scene.ToString());
            }
            buildList.Add(HUD_SCENE);
            StandIn.SetBuildList(buildList.ToArray());

            StandIn.RegisterScene(BOOT_SCENE, () => BuildBootScene(statsServer));
            StandIn.RegisterScene(HUD_SCENE, BuildHUDScene);
            StandIn.RegisterScene(SCENE.MAIN_MENU.ToString(), BuildMainMenuScene);
            StandIn.RegisterScene(SCENE.TREE_OF_LIFE_INTRO.ToString(), BuildTreeOfLifeIntroScene);
        }

        #region Boot scene

        private static void BuildBootScene(string statsServer)
        {
            // The engine first: the managers register with it in their Awake.
            Engine engine = Make<Engine>("_GAME ENGINE", Make("Engine").transform);
            Transform root = engine.transform.parent;

            Camera guiCamera = Make<Camera>("GUI Camera", root);
            guiCamera.orthographic = true;
            guiCamera.transform.position = new Vector3(0f, Engine.GUI_Y_WORLD_POSITION, -10f);

            // The player camera looks at a point that smoothly follows the look-at pivot; drags move the pivot.
            Transform lookAtPivot = Make("Player Camera Look At Pivot", root).transform;
            SmoothFollow lookAt = Make<SmoothFollow>("Player Camera Look At", root);
            Set(lookAt, "target", lookAtPivot);
            Camera playerCamera = Make<Camera>("Player Camera", root);
            CameraLookAt cameraLookAt = playerCamera.gameObject.AddComponent<CameraLookAt>();
            cameraLookAt.lookAtPivot = lookAt.transform;
            Set(playerCamera.gameObject.AddComponent<CameraLookAtRotation>(), "lookAtPivot", lookAtPivot);
            Set(Make<CameraManager>("Camera Manager", root),
                "m_PlayerCamera", playerCamera, "m_PlayerCameraLookAtPivot", lookAtPivot, "cameraLookAt", cameraLookAt,
                "m_SmoothFollow", lookAt, "mic", Make<AudioListener>("Mic", root).transform);

            CharacterMotor character = BuildCharacter(root);
            Set(engine,
                "settings", Assets.CreateAppSettings(),
                "characterMotor", character,
                "inventory", Make<WELVEREX_InventoryUI>("Inventory", root),
                "dialogBalloon", BuildDialogBalloon(root, character.transform),
                "gameObjectsState", Make<GameObjectsState>("Game Objects State", root),
                "sceneManager", Make<SceneManager>("Scene Manager", root),
                "guiCamera", guiCamera,
                "underwater", Make<Underwater>("Underwater", root));

            // Input: touches become world actions (raycast by InteractWithWorld) and camera drags, in world units of
            // a reference camera.
            InputManager input = Make<InputManager>("Input Manager", root);
            input.gameObject.AddComponent<InteractWithWorld>();
            Camera touchCamera = Make<Camera>("Touch Input Camera", input.transform);
            touchCamera.orthographic = true;
            touchCamera.enabled = false;
            Set(input, "m_TouchInputCameraReference", touchCamera);

            Make<WELVEREX_MusicManager>("Music Manager", root);
            Set(Make<FastForwardManager>("Fast Forward Manager", root), "m_UseInputManager", false);
            Set(Make<Analytics>("Analytics", root), "url_server", statsServer);

            // The splash screen, shown until the loader has started the game.
            GameEngineLoader loader = Make<GameEngineLoader>("Game Engine Loader");
            Animator splashAnimator = Make<Animator>("Splash Screen", loader.transform);
            splashAnimator.enabled = false;
            Set(loader, "splashScreen", splashAnimator.gameObject, "m_SplashScreenAnimator", splashAnimator,
                "m_SplashScreenWaitDuration", SPLASH_SCREEN_DURATION);
        }

        // Mii: the motor and its animated pivot, the skin (plain or with the sweater), the teleportation materials.
        private static CharacterMotor BuildCharacter(Transform root)
        {
            CharacterMotor motor = Make<CharacterMotor>("Mii", root);
            GameObject pivot = Make("Mii Pivot", motor.transform);
            Animation animation = pivot.AddComponent<Animation>();
            AnimationClip walk = Clip("walk", animation);
            StandIn.SetClipLength(walk, WALK_CLIP_LENGTH);
            List<AnimationClip> specialClips = new List<AnimationClip>();
            foreach (PLAYER_ANIMATION special in Enum.GetValues(typeof(PLAYER_ANIMATION)))
            {
                specialClips.Add(Clip(special.ToString(), animation));
            }
            SkinnedMeshRenderer skin = Make<SkinnedMeshRenderer>("Mii Mesh", pivot.transform);
            Set(motor,
                "characterPivot", pivot,
                "baseIdleAnimation", Clip("idle", animation),
                "secondaryIdleAnimation", new AnimationClip[0],
                "walkAnimation", walk,
                "specialAnimationClip", specialClips,
                "characterSkinnedMeshRenderer", skin,
                "eyesMeshRenderer", Make<MeshRenderer>("Mii Eyes", pivot.transform),
                "characterDiffuseMaterial", new Material(), "characterTransparentMaterial", new Material(),
                "eyesDiffuseMaterial", new Material(), "eyesTransparentMaterial", new Material(),
                "blobShadowProjector", Make<Projector>("Blob Shadow", motor.transform),
                "idleEnabled", true);

            Set(motor.gameObject.AddComponent<CharacterBehaviour>(),
                "miiSkinnedMeshRenderer", skin, "miiDefaultMesh", new Mesh(), "miiSweaterMesh", new Mesh());
            return motor;
        }

        // The speech balloon drawn by the GUI camera: its canvas and text, the spheres leading to it, its colliders.
        private static DialogBalloon BuildDialogBalloon(Transform root, Transform character)
        {
            DialogBalloon balloon = Make<DialogBalloon>("Dialog Balloon", root);
            balloon.transform.position = new Vector3(0f, Engine.GUI_Y_WORLD_POSITION, 0f);
            Transform canvas = Make("Canvas", balloon.transform).transform;
            Set(balloon,
                "canvasObject", canvas.gameObject,
                "ballonSimple", Make("Balloon Simple", canvas),
                "ballonFull", Make("Balloon Full", canvas),
                "textMeshProUGUI", Make<TextMeshProUGUI>("Text", canvas));
            balloon.sphere_1 = Make<MeshRenderer>("Sphere 1", balloon.transform);
            balloon.sphere_2 = Make<MeshRenderer>("Sphere 2", balloon.transform);
            balloon.sphere_3 = Make<MeshRenderer>("Sphere 3", balloon.transform);
            balloon.sphereBlack_3 = Make<MeshRenderer>("Sphere Black 3", balloon.transform);
            Make<MeshRenderer>("Sphere", balloon.sphere_1.transform);
            Make<MeshRenderer>("Sphere", balloon.sphere_2.transform);
            balloon.colliders = new Collider[4];
            for (int i = 0; i < balloon.colliders.Length; i++)
            {
                balloon.colliders[i] = Make<BoxCollider>("Collider " + i, balloon.transform);
            }
            // The tap areas of a shown balloon: a tap on one hides it (InteractWithWorld).
            for (int i = 2; i < balloon.colliders.Length; i++)
            {
                Set(balloon.colliders[i].gameObject.AddComponent<InteractiveObject>(), "tags", new List<string> { "DIALOG_BALLOON" });
            }
            balloon.playerDialogueBalloonPivot = Make("Dialog Balloon Pivot", character).transform;
            balloon.genericDialogueBalloonPivot = Make("Generic Dialog Balloon Pivot", root).transform;
            balloon.cameraRotateFxAudioSource = balloon.gameObject.AddComponent<AudioSource>();
            balloon.cameraRotateFxAudioClip = new AudioClip();
            return balloon;
        }

        #endregion

        #region Mobile HUD

        private static void BuildHUDScene()
        {
            Transform hud = Make(HUD_SCENE).transform;

            // The in-game menus: the inventory (with the task list) and the narrative panel.
            TaskMenu taskMenu = Menu<TaskMenu>("Task Menu", hud);
            Transform tasks = Make("Tasks", taskMenu.transform).transform;
            TaskItem task = Make<TaskItem>("Task", tasks);
            Set(task, "taskText", Make<Text>("Text", task.transform), "tick", Make("Tick", task.transform));
            Set(taskMenu, "returnButton", Make<Button>("Return Button", taskMenu.transform), "taskTemplate", task,
                "taskHeader", Make<Text>("Header", taskMenu.transform), "taskContainer", tasks);
            Make<TaskManager>("Task Manager", hud).taskPanelUI = taskMenu;

            InventoryMenu inventoryMenu = Menu<InventoryMenu>("Inventory Menu", hud);
            HintMenu hintMenu = Menu<HintMenu>("Hint Menu", inventoryMenu.transform);
            Button hintButton = Make<Button>("Hint Button", inventoryMenu.transform);
            HintButton hint = hintButton.gameObject.AddComponent<HintButton>();
            Set(hint, "hintButton", hintButton, "hintText", Make<Text>("Text", hintMenu.transform));
            Set(hintMenu, "m_CloseButton", Make<Button>("Close Button", hintMenu.transform));
            Set(taskMenu, "hintButton", hint);
            InventoryHelpMenu helpMenu = Menu<InventoryHelpMenu>("Help Menu", inventoryMenu.transform);
            Set(helpMenu, "m_CloseButton", Make<Button>("Close Button", helpMenu.transform));
            Transform items = Make("Items", inventoryMenu.transform).transform;
            InventoryItem item = Make<InventoryItem>("Item", items);
            Set(item, "button", item.gameObject.AddComponent<Button>(), "itemImage", Make<Image>("Image", item.transform));
            Set(inventoryMenu, "m_InventoryMainContainer", items.gameObject, "itemTemplate", item, "itemContainer", items,
                "canvasGroup", inventoryMenu.gameObject.AddComponent<CanvasGroup>(), "m_TaskMenu", taskMenu,
                "navigationManager", inventoryMenu.gameObject.AddComponent<UINavigationManager>(),
                "m_MainMenuButton", Make<Button>("Main Menu Button", inventoryMenu.transform),
                "m_TaskMenuButton", Make<Button>("Task Button", inventoryMenu.transform),
                "m_HintButton", hint, "m_HintMenu", hintMenu,
                "m_HelpMenuButton", Make<Button>("Help Button", inventoryMenu.transform), "m_HelpMenu", helpMenu,
                "m_SettingsMenuButton", Make<Button>("Settings Button", inventoryMenu.transform),
                "m_SettingsMenu", BuildInventorySettingsMenu(inventoryMenu.transform));

            NarrativeMenu narrativeMenu = Menu<NarrativeMenu>("Narrative Menu", hud);
            Set(narrativeMenu, "m_HeaderText", Make<Text>("Header", narrativeMenu.transform),
                "m_BodyText", Make<Text>("Body", narrativeMenu.transform), "m_Image", Make<Image>("Image", narrativeMenu.transform),
                "m_CloseButton", Make<Button>("Close Button", narrativeMenu.transform));
            Set(Make<GameMenuManagerMobile>("Game Menu Manager", hud), "inventoryMenu", inventoryMenu, "m_NarrativeMenu", narrativeMenu);

            // The panel of a vehicle's actions.
            MultipleActionsUIManager actions = Make<MultipleActionsUIManager>("Multiple Actions", hud);
            Transform buttons = Make("Buttons", actions.transform).transform;
            ActionButton exitButton = ActionButton("Exit Button", buttons);
            exitButton.gameObject.AddComponent<RectTransform>();
            Set(actions, "panel", Menu<OverlayMenu>("Multiple Actions Panel", actions.transform), "buttonsContainer", buttons,
                "buttonTemplate", ActionButton("Button", buttons), "exitActionButton", exitButton);

            // Screen effects and texts.
            FadePanel fade = Make<FadePanel>("Fade Panel", hud);
            Set(fade, "m_Image", fade.gameObject.AddComponent<Image>(), "m_Animator", AnimatorOf(fade));
            CinematicMasks masks = Make<CinematicMasks>("Cinematic Masks", hud);
            Set(masks, "m_Animator", AnimatorOf(masks));
            SuperTitle superTitle = Make<SuperTitle>("Super Title", hud);
            Set(superTitle, "m_Animator", AnimatorOf(superTitle), "m_SuperTitleText", Make<Text>("Text", superTitle.transform),
                "m_SuperTitleDuration", SUPER_TITLE_DURATION);
            NarratorUI narrator = Menu<NarratorUI>("Narrator", hud);
            Set(narrator, "m_Text", Make<Text>("Text", narrator.transform));

            // What answers the inventory and the taps.
            ItemAcquisitionUI acquisition = Make<ItemAcquisitionUI>("Item Acquisition", hud);
            Set(acquisition, "m_Animator", AnimatorOf(acquisition), "m_AcquiredItemImage", Make<Image>("Image", acquisition.transform));
            ItemSelectionUI selection = Menu<ItemSelectionUI>("Item Selection", hud);
            Set(selection, "m_SelectedItemImage", Make<Image>("Image", selection.transform));
            ItemRejectionUI rejection = Make<ItemRejectionUI>("Item Rejection", hud);
            Set(rejection, "m_ItemRejectionAudioSource", rejection.gameObject.AddComponent<AudioSource>(),
                "m_ItemRejectionAnimationObject", Make("Animation", rejection.transform).transform, "m_Animator", AnimatorOf(rejection));
            TapIndicator tap = Make<TapIndicator>("Tap Indicator", hud);
            Set(tap, "m_TapIndicatorAnimationObject", Make("Animation", tap.transform).transform, "m_Animator", AnimatorOf(tap));

            Make<FastForwardButton>("Fast Forward Button", hud);
            FastForwardIndicator fastForward = Make<FastForwardIndicator>("Fast Forward Indicator", hud);
            Set(fastForward, "m_Animator", AnimatorOf(fastForward));

            // The notices of achievements and tasks, sliding in from the left.
            foreach (LeftMessageBox.LEFT_MESSAGE_BOX_TYPE type in Enum.GetValues(typeof(LeftMessageBox.LEFT_MESSAGE_BOX_TYPE)))
            {
                LeftMessageBox box = Make<LeftMessageBox>(type + " Message Box", hud);
                box.messageBoxType = type;
                box.messageBoxTransfromLerpAnimation = box.gameObject.AddComponent<TransformLerpAnimation>();
                box.hiddeLocation = Make("Hidden Location", hud).transform;
                box.showLocation = Make("Shown Location", hud).transform;
                box.textMesh = Make<TextMesh>("Text", box.transform);
            }

            // The conversation choices.
            ConversationManager conversation = Make<ConversationManager>("Conversation Manager", hud);
            ConversationActionBox[] boxes = new ConversationActionBox[3];
            for (int i = 0; i < boxes.Length; i++)
            {
                boxes[i] = Make<ConversationActionBox>("Box " + (i + 1), conversation.transform);
                Set(boxes[i], "m_actionBoxId", i + 1, "m_button", boxes[i].gameObject.AddComponent<Button>(),
                    "m_text", Make<Text>("Text", boxes[i].transform), "m_selectPointer", Make("Select Pointer", boxes[i].transform));
            }
            Set(conversation, "m_actionBoxArray", boxes, "m_Animator", AnimatorOf(conversation));
        }

        // The inventory's settings panel: the invert-look and tap-indicator toggles and its close button.
        private static InventorySettingsMenu BuildInventorySettingsMenu(Transform inventoryMenu)
        {
            InventorySettingsMenu settings = Menu<InventorySettingsMenu>("Settings Menu", inventoryMenu);
            Set(settings,
                "invertLookAxisToggle", Make<Toggle>("Invert Look Axis Toggle", settings.transform),
                "tapIndicatorToggle", Make<Toggle>("Tap Indicator Toggle", settings.transform),
                "closeButton", Make<Button>("Close Button", settings.transform));
            return settings;
        }

        private static ActionButton ActionButton(string name, Transform parent)
        {
            ActionButton button = Make<ActionButton>(name, parent);
            Set(button, "image", button.gameObject.AddComponent<Image>(), "m_Button", button.gameObject.AddComponent<Button>());
            return button;
        }

        #endregion

        #region MAIN_MENU

        private static void BuildMainMenuScene()
        {
            Make<Init_MainMenu>("_INIT");
            Location(LOCATION.DEFAULT_LOCATION);

            Transform menus = Make("Main Menu").transform;
            MainMenu mainMenu = Menu<MainMenu>("Main", menus);
            ChaptersMenu chaptersMenu = Menu<ChaptersMenu>("Chapters", menus);
            MainMenuSettingsMenu settingsMenu = Menu<MainMenuSettingsMenu>("Settings", menus);
            InfoMenu infoMenu = Menu<InfoMenu>("Info", menus);
            CreditsMenu creditsMenu = Menu<CreditsMenu>("Credits", menus);
            ResetPanel resetPanel = Menu<ResetPanel>("Reset", menus);
            PurchaseMenu purchaseMenu = Make<PurchaseMenu>("Purchase", menus);

            Set(mainMenu,
                "playButton", Make<Button>("Play Button", mainMenu.transform),
                "playButtonText", Make<Text>("Play Button Text", mainMenu.transform),
                "chaptersButton", Make<Button>("Chapters Button", mainMenu.transform),
                "m_PurchaseMenuButton", Make<Button>("Purchase Button", mainMenu.transform),
                "achievementsButton", Make<Button>("Achievements Button", mainMenu.transform),
                "settingsButton", Make<Button>("Settings Button", mainMenu.transform),
                "creditsButton", Make<Button>("Info Button", mainMenu.transform),
                "exitButton", Make<Button>("Exit Button", mainMenu.transform),
                "debugButton", Make<Button>("Debug Button", mainMenu.transform),
                "chaptersMenu", chaptersMenu, "mainMenuSettingsMenu", settingsMenu, "infoMenu", infoMenu,
                "m_PurchaseMenu", purchaseMenu,
                "m_LiteEditionUI", Make("Lite Edition", mainMenu.transform));

            // A chapter panel per chapter of the settings, made from the template.
            Transform chapters = Make("Chapters", chaptersMenu.transform).transform;
            ChapterPanel chapter = Make<ChapterPanel>("Chapter", chapters);
            Set(chapter, "chapterLock", Make("Lock", chapter.transform).transform,
                "m_ChapterNumber", Make<Text>("Number", chapter.transform), "chapterTitle", Make<Text>("Title", chapter.transform),
                "chapterImage", Make<Image>("Image", chapter.transform));
            Set(chaptersMenu, "navigationManager", chaptersMenu.gameObject.AddComponent<UINavigationManager>(),
                "m_ChapterSettings", Assets.CreateChapterSettings(), "closeButton", Make<Button>("Close Button", chaptersMenu.transform),
                "chapterTemplate", chapter, "chapterContainer", chapters);

            Set(settingsMenu,
                "invertLookAxisToggle", Make<Toggle>("Invert Look Axis Toggle", settingsMenu.transform),
                "tapIndicatorToggle", Make<Toggle>("Tap Indicator Toggle", settingsMenu.transform),
                "tutorialToggle", Make<Toggle>("Tutorial Toggle", settingsMenu.transform),
                "closeButton", Make<Button>("Close Button", settingsMenu.transform),
                "resetGameProgressButton", Make<Button>("Reset Button", settingsMenu.transform),
                "m_MainMenuPanel", mainMenu, "m_ResetPanel", resetPanel);

            Set(infoMenu, "m_MainMenu", mainMenu, "creditsMenu", creditsMenu,
                "welverexButton", Make<Button>("Welverex Button", infoMenu.transform),
                "creditsButton", Make<Button>("Credits Button", infoMenu.transform),
                "theBrisatecHomePageButton", Make<Button>("Home Page Button", infoMenu.transform),
                "ratingButton", Make<Button>("Rating Button", infoMenu.transform),
                "facebookButton", Make<Button>("Facebook Button", infoMenu.transform),
                "twitterButton", Make<Button>("Twitter Button", infoMenu.transform),
                "askUsAnythingButton", Make<Button>("Ask Us Anything Button", infoMenu.transform),
                "closeButton", Make<Button>("Close Button", infoMenu.transform),
                "m_VersionText", Make<Text>("Version Text", infoMenu.transform));
            Set(creditsMenu, "closeButton", Make<Button>("Close Button", creditsMenu.transform));

            Set(resetPanel, "m_WarningText", Make<Text>("Warning Text", resetPanel.transform),
                "m_MessageText", Make<Text>("Message Text", resetPanel.transform),
                "m_DiscFillImage", Make<Image>("Disc", resetPanel.transform),
                "m_CloseButton", Make<Button>("Close Button", resetPanel.transform), "m_SettingsPanel", settingsMenu);

            Set(purchaseMenu, "m_Panel", Make("Panel", purchaseMenu.transform),
                "m_BuyButton", Make<Button>("Buy Button", purchaseMenu.transform),
                "m_CloseButton", Make<Button>("Close Button", purchaseMenu.transform),
                "m_BuyPanel", Make("Buy Panel", purchaseMenu.transform),
                "m_NetworkFailurePanel", Make("Network Failure Panel", purchaseMenu.transform), "m_MainMenu", mainMenu);

            Set(Make<MainMenuManager>("Main Menu Manager", menus), "mainMenu", mainMenu, "chaptersMenu", chaptersMenu,
                "mainMenuSettingsMenu", settingsMenu, "infoMenu", infoMenu, "m_PurchaseMenu", purchaseMenu);
        }

        #endregion

        #region TREE_OF_LIFE_INTRO

        // The first scene of a new game: the camera's path over the tree and the lightning.
        private static void BuildTreeOfLifeIntroScene()
        {
            Location(LOCATION.DEFAULT_LOCATION);

            CinematicCameraController intro = Make<CinematicCameraController>("CCC - Intro");
            intro.cameraLocations = new[]
            {
                CameraLocation(intro.transform, 0, new Vector3(0f, 20f, -30f), new Vector3(0f, 10f, 0f), 0f),
                CameraLocation(intro.transform, 1, new Vector3(0f, 5f, -12f), new Vector3(0f, 4f, 0f), 12f)
            };

            LightingFX lighting = Make<LightingFX>("Lighting");
            lighting.gameObject.AddComponent<Animation>();
            lighting.lightingAnimationClip = Clip("lighting", lighting.GetComponent<Animation>());
            lighting.thunderAudioSource = new[] { Make<AudioSource>("Thunder", lighting.transform) };

            TreeOfLifeInit init = Make<TreeOfLifeInit>("_INIT");
            init.cccIntro = intro;
            init.lightingFX = lighting;
            init.lightingAnimationClip = lighting.lightingAnimationClip;
        }

        private static CinematicCameraController.CameraLocation CameraLocation(Transform parent, int index, Vector3 position, Vector3 lookAt, float duration)
        {
            CinematicCameraController.CameraLocation location = new CinematicCameraController.CameraLocation();
            location.location = Make("Location " + index, parent).transform;
            location.location.position = position;
            location.lookAt = Make("Look At " + index, parent).transform;
            location.lookAt.position = lookAt;
            location.duration = duration;
            return location;
        }

        #endregion

        #region Helpers

        // A new object, under the parent when one is given.
        public static GameObject Make(string name, Transform parent = null, bool active = true)
        {
            GameObject gameObject = new GameObject(name);
            if (parent != null)
            {
                gameObject.transform.SetParent(parent, false);
            }
            gameObject.SetActive(active);
            return gameObject;
        }

        // A new object with a component of the type: the component.
        public static T Make<T>(string name, Transform parent = null) where T : Component
        {
            return Make(name, parent).AddComponent<T>();
        }

        // Inspector values: field name, value, field name, value...
        public static void Set(object target, params object[] fieldsAndValues)
        {
            for (int i = 0; i < fieldsAndValues.Length; i += 2)
            {
                StandIn.SetField(target, (string)fieldsAndValues[i], fieldsAndValues[i + 1]);
            }
        }

        // An overlay menu with its Animator and its panel, closed (the panel inactive), and its animator controller.
        private static T Menu<T>(string name, Transform parent) where T : OverlayMenu
        {
            T menu = Make<T>(name, parent);
            MenuAnimatorController controller = menu.gameObject.AddComponent<MenuAnimatorController>();
            controller.animator = AnimatorOf(menu);
            controller.panel = Make("Panel", menu.transform, false);
            Set(menu, "animator", controller.animator, "panel", controller.panel);
            return menu;
        }

        // Stands for the menus' animator controllers (assets of the scenes), whose clips show the panel while the
        // Animator's OpenMenuBool is set and hide it once it is cleared.
        private class MenuAnimatorController : MonoBehaviour
        {
            private static readonly int OPEN_MENU_BOOL = Animator.StringToHash("OpenMenuBool");

            public Animator animator;
            public GameObject panel;

            private void LateUpdate()
            {
                panel.SetActive(animator.GetBool(OPEN_MENU_BOOL));
            }
        }

        private static Animator AnimatorOf(Component component)
        {
            return component.gameObject.AddComponent<Animator>();
        }

        // A blank clip added to the Animation.
        private static AnimationClip Clip(string name, Animation animation)
        {
            AnimationClip clip = new AnimationClip { name = name };
            animation.AddClip(clip, name);
            return clip;
        }

        // The LocationController named after the location: where the scene change puts the player and the camera.
        private static void Location(LOCATION name)
        {
            LocationController location = Make<LocationController>(name.ToString());
            location.playerInitTransform = Make("Player", location.transform).transform;
            location.cameraInitPosition = Make("Camera", location.transform).transform;
            location.cameraInitPosition.localPosition = new Vector3(0f, 1.5f, -4f);
            location.cameraInitLookAtPositio = Make("Camera Look At", location.transform).transform;
            location.cameraInitLookAtPositio.localPosition = new Vector3(0f, 1f, 0f);
        }

        #endregion
    }
}
