// Stands in for the Unity engine's scene loading; the scene's contents come from the host.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        internal static Scene active;
        internal static string pending;

        /// <summary>
        /// The host's scenes: builds the objects of the named scene when it loads.
        /// </summary>
        public static Action<string> build;

        public static Scene GetActiveScene()
        {
            return active;
        }

        /// <summary>
        /// The scene is swapped after the current frame, before the next one runs.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            pending = sceneName;
        }
    }
}
