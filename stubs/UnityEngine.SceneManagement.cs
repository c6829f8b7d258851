// A stand-in for Unity's UnityEngine.SceneManagement API, written for the scripts in src/: a load
// destroys the old scene's objects and lets the host build the new one (sceneLoaded). Not Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene activeScene = new Scene { name = "", buildIndex = -1 };
        static string pending;

        /// <summary>The host's list of scene names in build order.</summary>
        public static readonly List<string> scenesInBuild = new List<string>();

        /// <summary>Raised once a scene is active, for the host to build its objects.</summary>
        public static event Action<Scene> sceneLoaded;

        public static Scene GetActiveScene() => activeScene;

        public static void LoadScene(int sceneBuildIndex) => LoadScene(scenesInBuild[sceneBuildIndex]);

        /// <summary>Takes effect at the end of the frame, or at once outside a frame.</summary>
        public static void LoadScene(string sceneName)
        {
            if (!scenesInBuild.Contains(sceneName))
                throw new ArgumentException($"Scene '{sceneName}' is not in the build");
            pending = sceneName;
            if (!Host.inFrame) LoadPending();
        }

        internal static void LoadPending()
        {
            if (pending is null) return;
            Host.DestroyAll();
            activeScene = new Scene { name = pending, buildIndex = scenesInBuild.IndexOf(pending) };
            pending = null;
            sceneLoaded?.Invoke(activeScene);
        }
    }
}
