// The settings assets that Unity would load with the scenes (Brisatec.Settings.AppSettings and its sub-assets, the
// chapter settings of the chapters menu), made here with their inspector values. Art they reference is blank.
using System;
using System.Collections.Generic;
using Brisatec.Inputs;
using Brisatec.Settings;
using UnityEngine;
using UnityEngine.Audio;
using AudioSettings = Brisatec.Settings.AudioSettings;

namespace Host
{
    public static class Assets
    {
        #region Values

        private const string VERSION = "3.1";

        // The scenes the game changes to; a scene's build index is its position here + 1 (SceneManager).
        public static readonly SCENE[] SceneList =
        {
            SCENE.MAIN_MENU, SCENE.CREDITS, SCENE.GOTO_MENU, SCENE.ACHIEVEMENTS_MENU, SCENE.VERSION_MESSAGE,
            SCENE.BETA_OUTRO_MESSAGE,
            SCENE.ROOM, SCENE.CLIFF, SCENE.SMOKESTACK, SCENE.UNDERWATER, SCENE.CAVE, SCENE.DESERT, SCENE.MINE,
            SCENE.BRIDGE, SCENE.DUMP, SCENE.FISH_STOMACH, SCENE.VILLAGE, SCENE.BEACH, SCENE.VOLCANO_HEART,
            SCENE.MAGIC_ROOM, SCENE.MOUNTAIN_VALLEY, SCENE.SNOW_MOUNTAIN, SCENE.VOLCANO, SCENE.VOLCANO_CAVE,
            SCENE.FOREST,
            SCENE.DESERT_RELICS, SCENE.DESERT_RUINS, SCENE.TEMPLE_ROOM, SCENE.DESERT_HORN,
            SCENE.TREE_OF_LIFE_INTRO, SCENE.TREE_OF_LIFE, SCENE.PLACE_OF_BIRTH_TUNNEL, SCENE.PLACE_OF_BIRTH,
            SCENE.CREDITS_SCENE, SCENE.MIND_PALACE, SCENE.CINEMATIC_CONVERSATION
        };

        // The menu scenes, played in the MainMenu game state.
        private static readonly SCENE[] MainMenuScenes =
        {
            SCENE.MAIN_MENU, SCENE.CREDITS, SCENE.GOTO_MENU, SCENE.ACHIEVEMENTS_MENU, SCENE.VERSION_MESSAGE
        };

        private static readonly Dictionary<HotkeyType, KeyCode> Hotkeys = new Dictionary<HotkeyType, KeyCode>
        {
            { HotkeyType.CameraRotation, KeyCode.Mouse1 },
            { HotkeyType.EscapeMenu, KeyCode.Escape },
            { HotkeyType.FastForward, KeyCode.Space },
            { HotkeyType.InventoryMenu, KeyCode.I },
            { HotkeyType.SkipDialogue, KeyCode.Return },
            { HotkeyType.TaskMenu, KeyCode.T }
        };

        #endregion

        #region Application settings

        public static AppSettings CreateAppSettings()
        {
            AppSettings settings = Create<AppSettings>("AppSettings");
            Scenes.Set(settings,
                "pcVersion", VERSION, "macVersion", VERSION, "steamVersion", VERSION, "iOS_UniversalVersion", VERSION,
                "iOS_LiteVersion", VERSION, "googlePlayVersion", VERSION, "xboxVersion", VERSION,
                "m_FullEditionName", "Full Edition", "m_LiteEditionName", "Lite Edition",
                "maxFastForwardTimeScale", 4f,
                "waitForNextHintDuration", 300f, "maxHintsPerSession", 3,
                "uiSettings", CreateUISettings(),
                "cursorSettings", CreateCursorSettings(),
                "inventorySettings", CreateInventorySettings(),
                "hotkeySettings", CreateHotkeySettings(),
                "m_InputSettings", CreateInputSettings(),
                "audioSettings", CreateAudioSettings(),
                "mainMenuScenes", MainMenuScenes,
                "defaultEditionSceneList", CreateSceneList(),
                "gamepadDetectionWaitTimeInSeconds", 2f, "gamepadCursorMovementSensitivity", 1000f);
            return settings;
        }

        private static UISettings CreateUISettings()
        {
            UISettings settings = Create<UISettings>("UISettings");
            settings.uiImages = new List<UISettings.UIImage>();
            foreach (UIImageType type in Enum.GetValues(typeof(UIImageType)))
            {
                settings.uiImages.Add(new UISettings.UIImage { type = type, sprite = Blank<Sprite>(type) });
            }
            Scenes.Set(settings, "defaultButtonColor", Color.white, "selectedButtonColor", Color.yellow,
                "topBarAreaMouseOverPercent", 0.1f);
            return settings;
        }

        private static CursorSettings CreateCursorSettings()
        {
            CursorSettings settings = Create<CursorSettings>("CursorSettings");
            settings.cursorImages = new List<CursorSettings.CursorImage>();
            foreach (CURSOR_TYPE type in Enum.GetValues(typeof(CURSOR_TYPE)))
            {
                settings.cursorImages.Add(new CursorSettings.CursorImage { type = type, sprite = Blank<Sprite>(type) });
            }
            return settings;
        }

        private static InventorySettings CreateInventorySettings()
        {
            InventorySettings settings = Create<InventorySettings>("InventorySettings");
            settings.inventoryItemImages = new List<InventorySettings.InventoryItemImage>();
            foreach (INVENTORY_ITEM type in Enum.GetValues(typeof(INVENTORY_ITEM)))
            {
                settings.inventoryItemImages.Add(new InventorySettings.InventoryItemImage { type = type, sprite = Blank<Sprite>(type) });
            }
            return settings;
        }

        private static HotkeySettings CreateHotkeySettings()
        {
            HotkeySettings settings = Create<HotkeySettings>("HotkeySettings");
            settings.hotkeys = new List<HotkeySettings.Hotkey>();
            foreach (KeyValuePair<HotkeyType, KeyCode> hotkey in Hotkeys)
            {
                settings.hotkeys.Add(new HotkeySettings.Hotkey { type = hotkey.Key, keyCode = hotkey.Value });
            }
            return settings;
        }

        // The touch and mouse thresholds keep their field defaults.
        private static InputSettings CreateInputSettings()
        {
            InputSettings settings = Create<InputSettings>("InputSettings");
            settings.m_TouchRotationWorldSensitivity = 20f;
            return settings;
        }

        // A mixer group per audio channel, in one mixer.
        private static AudioSettings CreateAudioSettings()
        {
            AudioSettings settings = Create<AudioSettings>("AudioSettings");
            settings.audioGroups = new List<AudioSettings.AudioGroup>();
            foreach (WELVEREX_AUDIO_CHANNEL channel in Enum.GetValues(typeof(WELVEREX_AUDIO_CHANNEL)))
            {
                settings.audioGroups.Add(new AudioSettings.AudioGroup { channelType = channel, group = Blank<AudioMixerGroup>(channel) });
            }
            Scenes.Set(settings, "mixer", new AudioMixer { name = "Mixer" });
            return settings;
        }

        private static SceneList CreateSceneList()
        {
            SceneList list = Create<SceneList>("SceneList");
            list.sceneList = new List<SCENE>(SceneList);
            return list;
        }

        #endregion

        #region Chapter settings

        // The chapters of the chapters menu: level, dictionary key of its title, number title.
        public static ChapterSettings CreateChapterSettings()
        {
            ChapterSettings settings = Create<ChapterSettings>("ChapterSettings");
            settings.chapterInfoList = new List<ChapterSettings.ChapterInfo>();
            LEVEL[] levels = { LEVEL.LEVEL_1, LEVEL.LEVEL_2, LEVEL.LEVEL_4, LEVEL.LEVEL_6 };
            for (int i = 0; i < levels.Length; i++)
            {
                settings.chapterInfoList.Add(new ChapterSettings.ChapterInfo
                {
                    level = levels[i],
                    sprite = Blank<Sprite>(levels[i]),
                    title = "TITLE_CHAPTER_" + (i + 1),
                    m_NumberTitle = (i + 1).ToString()
                });
            }
            return settings;
        }

        #endregion

        #region Helpers

        private static T Create<T>(string name) where T : ScriptableObject
        {
            T asset = ScriptableObject.CreateInstance<T>();
            asset.name = name;
            return asset;
        }

        private static T Blank<T>(object name) where T : UnityEngine.Object, new()
        {
            return new T { name = name.ToString() };
        }

        #endregion
    }
}
