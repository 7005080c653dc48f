// A stand-in for the Unity engine: the build's scene list and scene loading. PlayerLoop opens the
// scenes.
using System;
using System.IO;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single
    }

    public record struct Scene(int buildIndex)
    {
        public string name => Path.GetFileNameWithoutExtension(SceneUtility.GetScenePathByBuildIndex(buildIndex));
    }

    public static class SceneUtility
    {
        public static string GetScenePathByBuildIndex(int buildIndex) => SceneManager.scenes[buildIndex].path;
    }

    public static class SceneManager
    {
        public static Action<Scene, LoadSceneMode> sceneLoaded;
        internal static (string path, Action make)[] scenes;
        internal static int active;
        internal static int pending;
        internal static AsyncOperation loading;

        public static int sceneCountInBuildSettings => scenes.Length;

        internal static void Reset((string path, Action make)[] buildScenes)
        {
            scenes = buildScenes;
            sceneLoaded = null;
            active = -1;
            pending = -1;
            loading = null;
        }

        public static Scene GetActiveScene() => new Scene(active);

        // Takes effect at the start of the next frame.
        public static void LoadScene(int sceneBuildIndex)
        {
            pending = sceneBuildIndex;
        }

        // Its progress climbs over a few frames to 0.9, then the scene opens.
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            loading = new AsyncOperation { sceneIndex = sceneBuildIndex };
            return loading;
        }
    }
}

namespace UnityEngine
{
    public class AsyncOperation
    {
        internal int sceneIndex;

        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }
}
