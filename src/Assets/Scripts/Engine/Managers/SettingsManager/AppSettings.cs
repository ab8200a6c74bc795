/*
 * Defines the application's settings assets as ScriptableObjects created from the
 * Brisatec/Settings menu. AppSettings is the root: it holds per-platform version strings, edition
 * names, fast-forward, hint and gamepad values, the scene lists, and references to the UI, cursor,
 * inventory, hotkey, input and audio settings assets. Most sub-settings map an enum to a value
 * through a serialized list and resolve it by linear search, returning the first match or null.
 * HotkeySettings instead builds a dictionary on first use. Values are read-only through
 * properties, except the touch rotation sensitivity.
 */
using System.Collections.Generic;
using Brisatec.Settings;
using UnityEngine;
using UnityEngine.Audio;

namespace Brisatec.Settings
{
   	/// <summary>
   	/// Root settings asset; every getter returns the serialized value exactly as set in the
   	/// inspector, with no defaults or checks applied.
   	/// </summary>
   	[CreateAssetMenu(menuName = "Brisatec/Settings/Application")]
    public class AppSettings : ScriptableObject
    {
        [Header("Versions")]
        [SerializeField] private string pcVersion;
            
        [SerializeField] private string macVersion;
        
        [SerializeField] private string steamVersion;
        
        [SerializeField] private string iOS_UniversalVersion;
        
        [SerializeField] private string iOS_LiteVersion;
        
        [SerializeField] private string googlePlayVersion;
        
        [SerializeField] private string xboxVersion;

        [Header("Editions")] 
        [SerializeField] private string m_FullEditionName;
        [SerializeField] private string m_LiteEditionName;

        [Header("Fast Forward")]
        [SerializeField] private float maxFastForwardTimeScale;

        [Header("Hint Parameters")]
        [SerializeField] private float waitForNextHintDuration;
        [SerializeField] private int maxHintsPerSession;

        
        [Header("UI Settings")]
        [SerializeField] private UISettings uiSettings;
        
        [Header("Cursor Settings")]
        [SerializeField] private CursorSettings cursorSettings;
        
        [Header("Inventory Settings")]
        [SerializeField] private InventorySettings inventorySettings;

        [Header("Hotkey Settings")]
        [SerializeField] private HotkeySettings hotkeySettings;

        [Header("Input Settings")]
        [SerializeField] private InputSettings m_InputSettings;
        
        [Header("Audio Settings")] 
        [SerializeField] private AudioSettings audioSettings;
        
        [Header("Scenes")]
        [SerializeField] private List<SCENE> mainMenuScenes;
        /// <summary>
        /// Separate scene lists for the default and lite editions, each returned as is by its
        /// property.
        /// </summary>
        [SerializeField] private SceneList defaultEditionSceneList;
        [SerializeField] private SceneList liteEditionSceneList;

        [Header ("Gamepad")] 
        [SerializeField] private float gamepadDetectionWaitTimeInSeconds;
        [SerializeField] private float gamepadCursorMovementSensitivity;

        public string PcVersion
        {
            get { return pcVersion; }
        }

        public string MacVersion
        {
            get { return macVersion; }
        }

        public string SteamVersion
        {
            get { return steamVersion; }
        }

        public string IOS_UniversalVersion
        {
            get { return iOS_UniversalVersion; }
        }

        public string IOS_LiteVersion
        {
            get { return iOS_LiteVersion; }
        }

        public string GooglePlayVersion
        {
            get { return googlePlayVersion; }
        }

        public string XboxVersion
        {
            get { return xboxVersion; }
        }

        public string FullEditionName
        {
            get { return m_FullEditionName; }
        }

        public string LiteEditionName
        {
            get { return m_LiteEditionName; }
        }

        public float MaxFastForwardTimeScale
        {
            get { return maxFastForwardTimeScale; }
        }
        
        public float WaitForNextHintDuration
        {
            get { return waitForNextHintDuration; }
        }

        public int MaxHintsPerSession
        {
            get { return maxHintsPerSession; }
        }

        public UISettings UISettings
        {
            get { return uiSettings; }
        }

        public CursorSettings CursorSettings
        {
            get { return cursorSettings; }
        }

        public InventorySettings InventorySettings
        {
            get { return inventorySettings; }
        }
        
        public HotkeySettings HotkeySettings
        {
            get { return hotkeySettings; }
        }

        public InputSettings InputSettings
        {
            get { return m_InputSettings; }
        }
        
        public AudioSettings AudioSettings
        {
            get { return audioSettings; }
        }
        
        /// <summary>
        /// Linear Contains over mainMenuScenes; listing a scene twice changes nothing.
        /// </summary>
        public bool IsMainMenuScene( SCENE scene )
        {
            return mainMenuScenes.Contains(scene);
        }
        
        public SceneList DefaultEditionSceneList
        {
            get { return defaultEditionSceneList; }
        }
        
        public SceneList LiteEditionSceneList
        {
            get { return liteEditionSceneList; }
        }
        
        public float GamepadDetectionWaitTimeInSeconds
        {
            get { return gamepadDetectionWaitTimeInSeconds; }
        }
        
        public float GamepadCursorMovementSensitivity
        {
            get { return gamepadCursorMovementSensitivity; }
        }
    }

    /// <summary>
    /// Maps audio channels to mixer groups and holds the mixer and the lowest fast-forward volume.
    /// </summary>
    [CreateAssetMenu(menuName = "Brisatec/Settings/Audio")]
    public class AudioSettings : ScriptableObject
    {
        /// <summary>
        /// Serializable pair; the public fields are for serialization and the properties give
        /// read-only access.
        /// </summary>
        [System.Serializable]
        public class AudioGroup
        {
            public WELVEREX_AUDIO_CHANNEL channelType;
            public AudioMixerGroup group;

            public WELVEREX_AUDIO_CHANNEL ChannelType
            {
                get { return channelType; }
            }

            public AudioMixerGroup Group
            {
                get { return group; }
            }
        }

        /// <summary>
        /// Hidden from the default inspector; GetAudioGroup scans it in order.
        /// </summary>
        [HideInInspector]
        public List<AudioGroup> audioGroups;

        [SerializeField]
        private AudioMixer mixer;
		
        [SerializeField]
        [Range(-80, 0)]
        private float m_MinFastForwardVolume = -80f;
		
        /// <summary>
        /// Returns the group of the first entry whose channel matches, or null when the channel is
        /// not listed.
        /// </summary>
        public AudioMixerGroup GetAudioGroup(WELVEREX_AUDIO_CHANNEL channelType)
        {
            for (int i = 0; i < audioGroups.Count; i++)
            {
                if (audioGroups[i].ChannelType == channelType)
                {
                    return audioGroups[i].Group;
                }
            }

            return null;
        }

        public AudioMixer Mixer
        {
            get { return mixer; }
        }

		/// <summary>
		/// Read-only view of m_MinFastForwardVolume, within the same range.
		/// </summary>
		public float minFastForwardVoume
		{
			get { return m_MinFastForwardVolume; }
		}
    }
    
    /// <summary>
    /// Per-level chapter data: a sprite, a title and a number title, each looked up by LEVEL.
    /// </summary>
    [CreateAssetMenu(menuName = "Brisatec/Settings/Chapter")]
    public class ChapterSettings : ScriptableObject
    {
        /// <summary>
        /// Serializable entry; the public fields are for serialization and the properties give
        /// read-only access.
        /// </summary>
        [System.Serializable]
        public class ChapterInfo
        {
            public LEVEL level;
            public Sprite sprite;
            public string title;
            public string m_NumberTitle;

            public LEVEL Level
            {
                get { return level; }
            }

            public Sprite Sprite
            {
                get { return sprite; }
            }

            public string Title
            {
                get { return title; }
            }

            public string NumberTitle
            {
                get { return m_NumberTitle; }
            }
        }

        [HideInInspector]
        public List<ChapterInfo> chapterInfoList;

        /// <summary>
        /// Each of the three getters scans chapterInfoList separately and returns the first entry
        /// for the level, or null; with duplicate levels only the first entry is ever seen.
        /// </summary>
        public Sprite GetSprite(LEVEL level)
        {
            for (int i = 0; i < chapterInfoList.Count; i++)
            {
                if (chapterInfoList[i].Level == level)
                {
                    return chapterInfoList[i].Sprite;
                }
            }

            return null;
        }


        public string GetTitle(LEVEL level)
        {
            for (int i = 0; i < chapterInfoList.Count; i++)
            {
                if (chapterInfoList[i].Level == level)
                {
                    return chapterInfoList[i].Title;
                }
            }

            return null;
        }
        
        public string GetNumberTitle(LEVEL level)
        {
            for (int i = 0; i < chapterInfoList.Count; i++)
            {
                if (chapterInfoList[i].Level == level)
                {
                    return chapterInfoList[i].NumberTitle;
                }
            }

            return null;
        }
    }

    /// <summary>
    /// Maps each cursor type to its sprite.
    /// </summary>
    [CreateAssetMenu(menuName = "Brisatec/Settings/Cursor")]
    public class CursorSettings : ScriptableObject
    {
        [System.Serializable]
        public class CursorImage
        {
            public Brisatec.Inputs.CURSOR_TYPE type;
            public Sprite sprite;

            public Brisatec.Inputs.CURSOR_TYPE CursorImageType
            {
                get { return type; }
            }

            public Sprite Sprite
            {
                get { return sprite; }
            }
        }

        [HideInInspector]
        public List<CursorImage> cursorImages;

        /// <summary>
        /// Returns the first match or null, as the other sprite lookups do.
        /// </summary>
        public Sprite GetSprite(Brisatec.Inputs.CURSOR_TYPE type)
        {
            for (int i = 0; i < cursorImages.Count; i++)
            {
                if (cursorImages[i].CursorImageType == type)
                {
                    return cursorImages[i].Sprite;
                }
            }

            return null;
        }
    }

    /// <summary>
    /// Maps hotkey types to key codes, with a lookup dictionary built lazily.
    /// </summary>
    [CreateAssetMenu(menuName = "Brisatec/Settings/Hotkey")]
    public class HotkeySettings : ScriptableObject
    {
        [System.Serializable]
        public class Hotkey
        {
            public HotkeyType type;
            public KeyCode keyCode;

            public HotkeyType HotkeyType
            {
                get { return type; }
            }
            
            public KeyCode KeyCode
            {
                get { return keyCode; }
            }
        }

        [HideInInspector]
        public List<Hotkey> hotkeys;

        
        /// <summary>
        /// Unity does not serialize a private Dictionary, so it starts null and is filled once by
        /// init.
        /// </summary>
        private Dictionary<HotkeyType, Hotkey> hotkeyDictionary;

        
        /// <summary>
        /// Throws KeyNotFoundException for a type missing from hotkeys; no fallback key is
        /// returned.
        /// </summary>
        public KeyCode GetKeyCode(HotkeyType type)
        {
            init();
            return hotkeyDictionary[ type ].KeyCode;
        }
        
        
        /// <summary>
        /// The body runs only once, so later edits to hotkeys are not seen. A duplicate type makes
        /// Dictionary.Add throw after the dictionary is assigned, leaving it partly filled, and
        /// later calls treat it as complete.
        /// </summary>
        private void init()
        {
            if (hotkeyDictionary != null) return;
            
            hotkeyDictionary = new Dictionary<HotkeyType, Hotkey>();

            for (int i = 0; i < hotkeys.Count; i++)
                hotkeyDictionary.Add(hotkeys[i].HotkeyType, hotkeys[i]);
        }
    }
}

/// <summary>
/// Touch and mouse input thresholds; the inline comments give the units.
/// </summary>
[CreateAssetMenu(menuName = "Brisatec/Settings/Input")]
public class InputSettings : ScriptableObject
{
    [Header("Touch")]
    [SerializeField] private float m_TapWithTwoFingersMaxTimeThreshold = 0.7f; // second
    [SerializeField] private float m_MaxTapDuration = 0.5f;
    [SerializeField] private float m_WaitForOtherTouchesDuration = 0.15f; // second
    [SerializeField] private float m_TouchDragDistanceThreshold = 5f; // in pixel
    
    [Header("Touch Rotation Sensitivity Based on 1000 pixels")]
    [SerializeField] private float m_TouchRotationSensitivity = 1f;
    public float m_TouchRotationWorldSensitivity;

    [Header("Desktop (keyboard & mouse)")]
    [SerializeField] private float m_MouseDragDistanceThreshold = 25f; // in pixel
    [SerializeField] private float m_MouseButtonDurationThreshold = 0.2f; // in second

    /// <summary>
    /// The only setter among these settings, so the base sensitivity can be changed at run time.
    /// </summary>
    public float TouchRotationSensitivity
    {
		get { return m_TouchRotationSensitivity; }
		set { m_TouchRotationSensitivity = value; }
    }

    public float TapWithTwoFingersMaxTimeThreshold
    {
        get { return m_TapWithTwoFingersMaxTimeThreshold; }
    }

    public float MaxTapDuration
    {
        get { return m_MaxTapDuration; }
    }

    public float WaitForOtherTouchesDuration
    {
        get { return m_WaitForOtherTouchesDuration; }
    }

    /// <summary>
    /// Returns the threshold squared: the default 5 pixels gives 25.
    /// </summary>
    public float TouchDragDistanceThresholdSqr
    {
        get { return m_TouchDragDistanceThreshold * m_TouchDragDistanceThreshold; }
    }

    /// <summary>
    /// Scales the base sensitivity by screen width per 1000 pixels: 1 × 1920 × 0.001 = 1.92. It is
    /// recomputed on every read, so it follows resolution changes.
    /// </summary>
    public float TouchRotationSensitivityX
    {
        get { return m_TouchRotationSensitivity * Screen.width * 0.001f; }
    }

    /// <summary>
    /// The same with screen height: 1 × 1080 × 0.001 = 1.08.
    /// </summary>
    public float TouchRotationSensitivityY
    {
        get { return m_TouchRotationSensitivity * Screen.height * 0.001f; }
    }

    /// <summary>
    /// Unlike the touch threshold, this one is returned in plain pixels, not squared.
    /// </summary>
    public float MouseDragDistanceThreshold
    {
        get { return m_MouseDragDistanceThreshold; }
    }

    public float MouseButtonDurationThreshold
    {
        get { return m_MouseButtonDurationThreshold; }
    }
}
