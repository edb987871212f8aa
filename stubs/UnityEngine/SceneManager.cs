// Stand-in for the game engine's scene management, not the engine itself: scenes are built in code
// by the actions given to AddScene, which stands for the build's scene list. See README.md.
using System;
using System.Linq;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }

        public void GetRootGameObjects(List<GameObject> rootGameObjects)
        {
            string sceneName = name;
            rootGameObjects.Clear();
            rootGameObjects.AddRange(Engine.objects.Where(g => g.transform.parent == null && g.sceneName == sceneName));
        }
    }

    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        private static Scene activeScene = new Scene { name = "Untitled" };

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static void AddScene(string name, Action build) { scenes[name] = build; }

        public static Scene GetActiveScene() { return activeScene; }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { LoadSceneAsync(sceneName, mode); }

        /// <summary>
        /// The load completes at the Step after allowSceneActivation is true.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (!scenes.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' is not in the build");
                return null;
            }
            AsyncOperation operation = new AsyncOperation { sceneName = sceneName, mode = mode };
            loads.Add(operation);
            return operation;
        }

        internal static void Update()
        {
            foreach (AsyncOperation operation in loads.ToList())
            {
                operation.progress = 0.9f;
                if (!operation.allowSceneActivation) continue;
                loads.Remove(operation);
                // A single load here destroys the root objects of the active scene only, while
                // Unity's single mode closes every loaded scene.
                if (operation.mode == LoadSceneMode.Single)
                {
                    List<GameObject> roots = new List<GameObject>();
                    activeScene.GetRootGameObjects(roots);
                    roots.ForEach(Engine.Destroy);
                    activeScene = new Scene { name = operation.sceneName };
                }
                scenes[operation.sceneName]();
                operation.progress = 1;
                operation.isDone = true;
                // An additive load passes the unchanged active scene to sceneLoaded here, unlike
                // Unity, which passes the newly loaded scene.
                sceneLoaded?.Invoke(activeScene, operation.mode);
            }
        }

        internal static void Reset()
        {
            scenes.Clear();
            loads.Clear();
            sceneLoaded = null;
            activeScene = new Scene { name = "Untitled" };
        }
    }
}
