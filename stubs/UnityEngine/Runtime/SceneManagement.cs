// Stand-in for the Unity engine: scene loading (SceneManager, Scene, AsyncOperation).
using System;
using System.Linq;

namespace UnityEngine
{
    // The scripts don't wait on it: the load happens at the end of the frame.
    public class AsyncOperation
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name)
        {
            this.name = name;
        }

        public string name { get; }

        public GameObject[] GetRootGameObjects() => EngineHost.RootObjects.Where(go => !go.KeptOnLoad).ToArray();
    }

    public static class SceneManager
    {
        private static Scene _active = new Scene("");

        public static Scene GetActiveScene() => _active;

        public static void LoadScene(string sceneName)
        {
            // A name the host doesn't know throws here. Unity instead logs this error and returns
            // without loading.
            if (!EngineHost.HasScene(sceneName))
            {
                throw new ArgumentException(
                    $"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings.",
                    nameof(sceneName));
            }
            EngineHost.RequestScene(sceneName);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            LoadScene(sceneName);
            return new AsyncOperation();
        }

        internal static void SetActive(string name)
        {
            _active = new Scene(name);
        }
    }
}
