/*
 * Keeps one active index into a serialized list of scene names and loads the matching scene
 * additively when that index changes. Loaded content registers its root object for each index
 * through SetSceneRoot, and switching away deactivates and destroys that root. The static entry
 * points act through the instance assigned in Awake and do nothing before then.
 */
using UnityEngine;
using System.Collections.Generic;

namespace WELVEREX.FX.AdditiveScenes
{
    public class AdditiveSceneManager : MonoBehaviour
    {
        [SerializeField]
        private string[] sceneNames;

        /// <summary>
        /// Awake assigns this unconditionally, so the most recently awakened manager replaces any
        /// earlier one.
        /// </summary>
        private static AdditiveSceneManager instance;

        private Dictionary<int, GameObject> stateRootObjectDictionary = new Dictionary<int, GameObject>();

        /// <summary>
        /// -1 marks that no scene has been loaded yet, so the first switch destroys nothing.
        /// </summary>
        private int currentState = -1;

        private void Awake()
        {
            instance = this;
        }

        public static void SetState(int state)
        {
            if (instance == null)
                return;

            instance.SwitchState(state);
        }

        public static void SetSceneRoot(int state, GameObject root)
        {
            if (instance == null)
                return;

            instance.SetSceneRootObject(state, root);
        }

        private void SwitchState(int state)
        {
            if (state == currentState)
                return;

            if (sceneNames == null)
                return;

            // Indices outside the name list are ignored: with three names, state 3 leaves the
            // current scene in place.
            if (state < 0 || state >= sceneNames.Length)
                return;

            if (currentState > -1)
            {
                DestroySceneObjects(currentState);
            }

            AddScene(state);

            currentState = state;
        }

        private void AddScene(int state)
        {
            Engine.GetSceneManager().LoadSceneAdditive(sceneNames[state]);
        }

        private void SetSceneRootObject(int state, GameObject root)
        {
            if (stateRootObjectDictionary.ContainsKey(state))
            {
                stateRootObjectDictionary[state] = root;
            }
            else
            {
                stateRootObjectDictionary.Add(state, root);
            }
        }

        private void DestroySceneObjects(int state)
        {
            GameObject root;
            // When a state has no registered root, or its root is already gone, switching away
            // from it destroys nothing.
            if (!stateRootObjectDictionary.TryGetValue(state, out root) || root == null)
                return;

            root.SetActive(false);

            Destroy(root);
        }
    }
}
