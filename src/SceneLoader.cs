/*
 * Loads scenes either directly or through the loading scene at build index 1. LoadSceneAsync
 * stores a callback and switches to that scene, and SceneLoaderCallback calls Callback on its
 * first Update. Callback runs the stored action once, which starts the asynchronous load of the
 * target on a new GameObject. GetLoadingProgress reads the stored AsyncOperation for the progress
 * bar, and GetLevelScenesCount counts build scenes whose file names start with Level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;

public static class SceneLoader
{
    /// <summary>
    /// Empty component that exists only to host the coroutine, since a static class cannot start
    /// one.
    /// </summary>
    private class LoadingMonoBehaviour : MonoBehaviour
    {
    }

    private static AsyncOperation loadingAsyncOperation;
    private static System.Action onCallback;

    public static void LoadSceneAsync(int sceneIndex)
    {
        onCallback = () =>
        {
            GameObject loadingGameobject = new GameObject("Loading Game Object");
            loadingGameobject.AddComponent<LoadingMonoBehaviour>().StartCoroutine(AsyncLoad(sceneIndex));
            

        };

        SceneManager.LoadScene(1);
    }

    public static void LoadLevel(int sceneIndex)
    {
        SceneManager.LoadScene(sceneIndex);
    }

    public static void ReloadLevel()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    private static IEnumerator AsyncLoad(int sceneIndex)
    {
        yield return null;

        loadingAsyncOperation = SceneManager.LoadSceneAsync(sceneIndex);
        
        while (!loadingAsyncOperation.isDone)
        {
            yield return null;
        }


    }

    public static float GetLoadingProgress()
    {
        if (loadingAsyncOperation != null)
        {
            // Unity reports progress up to 0.9 until the scene is ready to activate, so the
            // division rescales that to 0 to 1; e.g. 0.45 shows as 0.5.
            return Mathf.Clamp01(loadingAsyncOperation.progress / 0.9f);
        }

        // Before any asynchronous load has started, the bar shows full.
        return 1f;
    }

    public static void Callback()
    {
        if (onCallback != null)
        {
            onCallback();
            // Cleared after running so a later Callback without a new LoadSceneAsync does nothing.
            onCallback = null;
        }
    }

    public static int GetLevelScenesCount()
    {
        int sceneCount = SceneManager.sceneCountInBuildSettings;
        int levelScenesCount = 0;

        for (int i = 0; i < sceneCount; i++)
        {
            // E.g. a scene at Assets/Scenes/Level4.unity counts because its file name without
            // extension is Level4.
            if (Path.GetFileNameWithoutExtension(SceneUtility.GetScenePathByBuildIndex(i)).StartsWith("Level"))
            {
                levelScenesCount++;
            }
        }

        return levelScenesCount;
    }

    public static int GetCurrentlyLoadedScene()
    {
        return SceneManager.GetActiveScene().buildIndex;
    }
}
