// Stand-in for Unity's UnityEngine.SceneManagement (SceneManager, Scene, LoadSceneMode). There are no scene files:
// a scene is a name in the build list (StandIn.SetBuildList; its index is the build index) whose content is made by
// the builder the host or a test registered for it (StandIn.RegisterScene), else it is empty. A load asked for in a
// frame happens at the start of the next one, as Unity: Single unloads every other scene first (objects kept with
// DontDestroyOnLoad stay), then the builder runs, then Awake and OnEnable reach the new objects in creation order.
// Loads and unloads complete in the order asked; a load whose allowSceneActivation is false waits at progress 0.9.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // A loaded scene (or the two pseudo-scenes: prefab assets, DontDestroyOnLoad) and its root objects in order.
    internal sealed class SceneData
    {
        private static int s_NextHandle;

        internal static readonly SceneData Asset = new SceneData("", -1);
        internal static readonly SceneData DontDestroy = new SceneData("DontDestroyOnLoad", -1);
        internal static readonly List<SceneData> Loaded = new List<SceneData>();
        internal static SceneData Active;
        internal static SceneData Loading;

        internal readonly int handle = ++s_NextHandle;
        internal readonly string name;
        internal readonly int buildIndex;
        internal bool isLoaded;
        internal readonly List<GameObject> roots = new List<GameObject>();

        internal SceneData(string name, int buildIndex)
        {
            this.name = name;
            this.buildIndex = buildIndex;
        }

        // Where a new object goes: the scene being loaded, else the active one (an empty untitled one if none is).
        internal static SceneData ForNewObjects
        {
            get
            {
                if (Loading != null)
                {
                    return Loading;
                }
                if (Active == null)
                {
                    Active = new SceneData("", -1) { isLoaded = true };
                    Loaded.Add(Active);
                }
                return Active;
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        internal readonly SceneData m_Data;

        internal Scene(SceneData data)
        {
            m_Data = data;
        }

        public int handle => m_Data?.handle ?? 0;

        public string name => m_Data?.name;

        public bool isLoaded => m_Data != null && m_Data.isLoaded;

        public override bool Equals(object other) => other is Scene s && s.m_Data == m_Data;

        public override int GetHashCode() => handle;
    }

    public class SceneManager
    {
        private sealed class Request
        {
            internal AsyncOperation operation;
            internal int frame;
            internal string name;
            internal int buildIndex;
            internal LoadSceneMode mode;
            internal SceneData unload;
        }

        internal static readonly List<string> s_BuildList = new List<string>();
        internal static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>();
        private static readonly List<Request> s_Requests = new List<Request>();

        public static Scene GetActiveScene() => new Scene(SceneData.Active);

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded || scene.m_Data == SceneData.DontDestroy)
            {
                return false;
            }
            SceneData.Active = scene.m_Data;
            return true;
        }

        public static Scene GetSceneByName(string name) =>
            new Scene(SceneData.Loaded.Find(s => s.name == name));

        public static Scene GetSceneByBuildIndex(int buildIndex) =>
            new Scene(SceneData.Loaded.Find(s => s.buildIndex == buildIndex && buildIndex >= 0));

        #region Load and unload

        public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);

        public static void LoadScene(string sceneName, LoadSceneMode mode) => LoadSceneAsync(sceneName, mode);

        public static void LoadScene(int sceneBuildIndex) => LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            int index = s_BuildList.IndexOf(sceneName);
            if (index < 0 && !s_Builders.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            return Ask(new Request { name = sceneName, buildIndex = index, mode = mode });
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= s_BuildList.Count)
            {
                Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            return Ask(new Request { name = s_BuildList[sceneBuildIndex], buildIndex = sceneBuildIndex, mode = mode });
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) => UnloadSceneAsync(GetSceneByName(sceneName));

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            if (!scene.isLoaded || SceneData.Loaded.Count < 2 || !SceneData.Loaded.Contains(scene.m_Data))
            {
                return null;
            }
            return Ask(new Request { unload = scene.m_Data });
        }

        private static AsyncOperation Ask(Request request)
        {
            request.operation = new AsyncOperation();
            request.frame = Time.frameCount;
            s_Requests.Add(request);
            return request.operation;
        }

        // At the start of a frame (Loop): what was asked for in an earlier frame, in order.
        internal static void ProcessRequests()
        {
            while (s_Requests.Count > 0 && s_Requests[0].frame < Time.frameCount)
            {
                Request request = s_Requests[0];
                if (request.unload == null && !request.operation.allowSceneActivation)
                {
                    request.operation.progress = 0.9f;
                    return;
                }
                s_Requests.RemoveAt(0);
                if (request.unload != null)
                {
                    Unload(request.unload);
                }
                else
                {
                    Load(request);
                }
                request.operation.Complete();
            }
        }

        private static void Load(Request request)
        {
            if (request.mode == LoadSceneMode.Single)
            {
                foreach (SceneData old in SceneData.Loaded.ToArray())
                {
                    Unload(old);
                }
            }
            SceneData scene = new SceneData(request.name, request.buildIndex) { isLoaded = true };
            SceneData.Loaded.Add(scene);
            if (request.mode == LoadSceneMode.Single || SceneData.Active == null)
            {
                SceneData.Active = scene;
            }
            SceneData outer = SceneData.Loading;
            SceneData.Loading = scene;
            Loop.BeginDeferred();
            try
            {
                if (s_Builders.TryGetValue(request.name, out Action build))
                {
                    build();
                }
            }
            finally
            {
                Loop.EndDeferred();
                SceneData.Loading = outer;
            }
        }

        private static void Unload(SceneData scene)
        {
            if (!SceneData.Loaded.Remove(scene))
            {
                return;
            }
            foreach (GameObject root in scene.roots.ToArray())
            {
                Loop.DestroyNow(root);
            }
            scene.isLoaded = false;
            if (SceneData.Active == scene)
            {
                SceneData.Active = SceneData.Loaded.Count > 0 ? SceneData.Loaded[0] : null;
            }
        }

        internal static void Reset()
        {
            s_Requests.Clear();
            foreach (SceneData scene in SceneData.Loaded.ToArray())
            {
                Unload(scene);
            }
            foreach (GameObject root in SceneData.DontDestroy.roots.ToArray())
            {
                Loop.DestroyNow(root);
            }
            SceneData.Asset.roots.Clear();
            SceneData.Active = null;
            SceneData.Loading = null;
        }

        #endregion
    }
}
