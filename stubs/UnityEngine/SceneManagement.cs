// Stand-in for the Unity engine's scene management: scenes by name, single and additive loads, DontDestroyOnLoad.
// Scenes have no content of their own here: a load clears the objects of the scenes it replaces.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    internal class SceneData
    {
        static int lastHandle;
        public readonly int handle = ++lastHandle;
        public string name;
        public int buildIndex;
        public bool loaded = true;
        public readonly List<GameObject> roots = new List<GameObject>();
    }

    public partial struct Scene
    {
        internal readonly SceneData data;
        internal Scene(SceneData data) { this.data = data; }
        public string name => data?.name;
        public int buildIndex => data?.buildIndex ?? -1;
        public bool isLoaded => data != null && data.loaded;
        public int handle => data?.handle ?? 0;
        public bool IsValid() => data != null;
        /// <summary>
        /// Gives the roots that are not destroyed, or an empty array for an invalid scene; Unity
        /// throws an ArgumentException when GetRootGameObjects is called on a scene that is not
        /// loaded.
        /// </summary>
        public GameObject[] GetRootGameObjects() => data?.roots.Where(g => !g.isDestroyed).ToArray() ?? new GameObject[0];
        public static bool operator ==(Scene a, Scene b) => a.data == b.data;
        public static bool operator !=(Scene a, Scene b) => a.data != b.data;
        public override bool Equals(object o) => o is Scene s && s.data == data;
        public override int GetHashCode() => data?.handle ?? 0;
    }

    public static partial class SceneManager
    {
        static readonly List<SceneData> scenes = new List<SceneData>();
        static readonly List<string> buildScenes = new List<string>();
        internal static SceneData dontDestroyScene = new SceneData { name = "DontDestroyOnLoad", buildIndex = -1 };
        internal static SceneData activeSceneData = NewScene("Untitled");


        static SceneData NewScene(string name)
        {
            // Any name, and through NameOf any build index, is accepted and given a build slot
            // here, so a load never fails; Unity logs an error and loads nothing for a scene that
            // is not in the build settings.
            if (!buildScenes.Contains(name)) buildScenes.Add(name);
            var s = new SceneData { name = name, buildIndex = buildScenes.IndexOf(name) };
            scenes.Add(s);
            return s;
        }
        internal static void Reset()
        {
            scenes.Clear();
            dontDestroyScene = new SceneData { name = "DontDestroyOnLoad", buildIndex = -1 };
            activeSceneData = NewScene("Untitled");
        }

        public static Scene GetActiveScene() => new Scene(activeSceneData);
        public static Scene GetSceneByName(string name) => new Scene(scenes.FirstOrDefault(s => s.name == name));

        internal static void OpenFirstScene(string name) => DoLoad(name, LoadSceneMode.Single);

        static string NameOf(int buildIndex) => buildIndex >= 0 && buildIndex < buildScenes.Count ? buildScenes[buildIndex] : "Scene" + buildIndex;

        /// <summary>Loads at the start of the next frame, as the engine does.</summary>
        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => FrameLoop.sceneQueue.Add(() => DoLoad(sceneName, mode));
        public static void LoadScene(int buildIndex) => LoadScene(NameOf(buildIndex), LoadSceneMode.Single);
        public static void LoadScene(int buildIndex, LoadSceneMode mode) => LoadScene(NameOf(buildIndex), mode);

        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(int buildIndex) => LoadSceneAsync(NameOf(buildIndex), LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(int buildIndex, LoadSceneMode mode) => LoadSceneAsync(NameOf(buildIndex), mode);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            void Try()
            {
                if (!op.allowSceneActivation) { op.progress = 0.9f; FrameLoop.sceneQueue.Add(Try); return; }
                DoLoad(sceneName, mode);
                op.Complete();
            }
            FrameLoop.sceneQueue.Add(Try);
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) => Unload(scenes.FirstOrDefault(s => s.name == sceneName));
        public static AsyncOperation UnloadSceneAsync(Scene scene) => Unload(scene.data);
        public static AsyncOperation UnloadSceneAsync(int buildIndex) => Unload(scenes.FirstOrDefault(s => s.buildIndex == buildIndex));

        /// <summary>
        /// This stub closes a scene even when it is the last one loaded, which Unity does not
        /// allow.
        /// </summary>
        static AsyncOperation Unload(SceneData s)
        {
            var op = new AsyncOperation();
            if (s == null) return null;
            FrameLoop.sceneQueue.Add(() => { Close(s); op.Complete(); });
            return op;
        }

        static void Close(SceneData s)
        {
            foreach (var go in s.roots.ToArray()) FrameLoop.DestroyNow(go);
            s.loaded = false;
            scenes.Remove(s);
            if (activeSceneData == s && scenes.Count > 0) activeSceneData = scenes[0];
        }

        static void DoLoad(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
                foreach (var s in scenes.ToArray()) Close(s);
            var scene = NewScene(name);
            if (mode == LoadSceneMode.Single)
            {
                activeSceneData = scene;
                FrameLoop.SendToAll("OnLevelWasLoaded");
            }
        }
    }
}
