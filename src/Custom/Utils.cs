using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Custom
{
    public static class Utils
    {
        public static void SetProgressFlag(string flagName, string prefix, bool flag)
        {
            // Keys are prefix + flagName, so "A" + "BC" and "AB" + "C" write the same key; flags
            // are stored as 1 or 0.
            PlayerPrefs.SetInt(prefix + flagName, flag ? 1 : 0);
        }

        public static bool GetProgressFlag(string flagName, string prefix)
        {            
            // An absent key reads as false, and any nonzero stored value reads as true.
            return
                PlayerPrefs.HasKey(prefix + flagName) &&
                PlayerPrefs.GetInt(prefix + flagName) != 0;
        }

        /// <summary>
        /// Find all objects with a TYPE in a scene.
        /// </summary>
        /// <returns>All components of that type in the active scene, inactive ones included.</returns>
        public static List<T> GetAllObjectsInScene<T>() where T : MonoBehaviour
        {
            List<T> objectsInScene = new List<T>();

            Scene currentScene = SceneManager.GetActiveScene();
            List <GameObject> sceneObjects = new List<GameObject>();
            currentScene.GetRootGameObjects(sceneObjects);
            foreach (GameObject go in sceneObjects)
            {
                // Passing true includes inactive children; objects moved to DontDestroyOnLoad
                // belong to another scene and are left out.
                objectsInScene.AddRange(go.GetComponentsInChildren<T>(true));
            }

            return objectsInScene;
        }

        /// <summary>
        /// The components of that type on the prefabs that Resources holds.
        /// </summary>
        public static List<T> GetAllPrefabsWithType<T>() where T : MonoBehaviour
        {
            return new List<T>(Resources.LoadAll<T>(""));
        }

        /// <summary>
        /// Looks for all scene files in the game and adds their name
        /// to a list of names to return!
        /// </summary>
        /// <returns>A list of scene names</returns>
        public static List<string> GetAllScenesNames()
        {
            // Reads the project folder relative to the working directory, so it finds the Assets
            // folder only when run from the project root, as in the Editor. Names from different
            // folders may repeat.
            string[] scenes = System.IO.Directory.GetFiles("Assets", "*.unity", System.IO.SearchOption.AllDirectories);

            List<string> sceneNames = new List<string>();
            foreach (string scene in scenes)
            {
                sceneNames.Add(System.IO.Path.GetFileNameWithoutExtension(scene));
            }
            return sceneNames;
        }

    }
}
