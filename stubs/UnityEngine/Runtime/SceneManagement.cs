// Stand-in for the Unity engine: scene loading (SceneManager, Scene, AsyncOperation).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        private readonly string _name;
        private readonly int _handle;

        internal Scene(string name, int handle)
        {
            _name = name;
            _handle = handle;
        }

        public string name => _name ?? "";

        public GameObject[] GetRootGameObjects()
        {
            if (_handle == 0 || _handle != SceneManager.GetActiveScene()._handle)
            {
                return Array.Empty<GameObject>();
            }
            var roots = new List<GameObject>();
            foreach (GameObject go in EngineHost.RootObjects)
            {
                if (!go.KeptOnLoad)
                {
                    roots.Add(go);
                }
            }
            return roots.ToArray();
        }

    }

    public static class SceneManager
    {
        private static Scene _active;
        private static int _loads;

        public static Scene GetActiveScene() => _active;

        public static void LoadScene(string sceneName)
        {
            Request(sceneName, null);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var operation = new AsyncOperation();
            Request(sceneName, operation);
            return operation;
        }

        internal static void SetActive(string name)
        {
            _active = string.IsNullOrEmpty(name) ? default : new Scene(name, ++_loads);
        }

        private static void Request(string sceneName, AsyncOperation operation)
        {
            if (!EngineHost.HasScene(sceneName))
            {
                throw new ArgumentException(
                    $"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings.",
                    nameof(sceneName));
            }
            EngineHost.RequestScene(sceneName, operation);
        }
    }
}
