/*
 * Swaps the scene's baked lighting between states set in the inspector, where each state holds
 * lightmap color textures, an ambient color and a group of objects to show. Awake stores the
 * component in a static field, so the static Init and ApplyLightSettings calls reach the most
 * recently awakened instance and do nothing when none exists. Init hides every state's objects.
 * ApplyLightSettings then hides the previous state's objects, shows the new state's objects,
 * replaces each lightmap's color texture and sets the ambient light. Destroying the component
 * clears the scene lightmaps and the static reference.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;

namespace WELVEREX.FX.Lighting
{
    public class LightmapManager : MonoBehaviour
    {
        [SerializeField]
        SceneLightingState[] sceneLightingStates;

        /// <summary>
        /// Set in Awake and cleared in OnDestroy; an instance that awakens later replaces an
        /// earlier one.
        /// </summary>
        static LightmapManager instance;
        /// <summary>
        /// Index of the applied state, which stays -1 until the first successful switch so that
        /// SetGameObjects has nothing to hide the first time.
        /// </summary>
        int currentState = -1;

        public static void ApplyLightSettings(int state)
        {
            if (instance == null)
                return;

            instance.SwitchLightSettings(state);
        }

        public static void Init()
        {
            if (instance == null)
                return;

            instance.init();
        }

        void Awake()
        {
            instance = this;
        }

        void OnDestroy()
        {
            LightmapSettings.lightmaps = null;
            instance = null;
        }

        void init()
        {
            for (int index = 0; index < sceneLightingStates.Length; index++)
                sceneLightingStates[index].SetActiveGameObjects(false);
        }

        void SwitchLightSettings(int state)
        {
            if (sceneLightingStates == null)
                return;

            // Indices outside the array are ignored and leave currentState unchanged; with three
            // states, both -1 and 3 do nothing.
            if (state < 0 || state >= sceneLightingStates.Length)
                return;  

            // These run before currentState is updated because SetGameObjects reads currentState
            // to find the previous state's objects.
            SetLightmaps(state);
            SetGameObjects(state);

            RenderSettings.ambientLight = sceneLightingStates[state].ambientColor;

            currentState = state;
        }

        void SetLightmaps(int state)
        {
            if (sceneLightingStates[state].lightmapColors == null)
                return;

            // Scene lightmap slot i gets lightmapColors[i], so lightmapColors needs at least as
            // many entries as the scene has lightmaps; any extra entries are ignored.
            LightmapData[] lightmapsData = LightmapSettings.lightmaps;
            for (int index = 0; index < lightmapsData.Length; index++)
            {
                lightmapsData[index].lightmapColor = sceneLightingStates[state].lightmapColors[index];
            }
            LightmapSettings.lightmaps = lightmapsData;
        }

        void SetGameObjects(int state)
        {
            // Reapplying the current state hides its objects and then shows them again.
            if (currentState > -1)
                sceneLightingStates[currentState].SetActiveGameObjects(false);

            sceneLightingStates[state].SetActiveGameObjects(true);
        }
    }

    [Serializable]
    public class SceneLightingState
    {
        public Texture2D[] lightmapColors;
        public Color ambientColor = Color.black;
        public GameObject[] gameObjects;

        public void SetActiveGameObjects(bool value)
        {
            if (gameObjects == null)
                return;

            for (int i = 0; i < gameObjects.Length; i++)
                gameObjects[i].SetActive(value);
        }
    }
}
