/*
 * Keeps level progress and drives respawns and level wins through a static instance. The highest
 * unlocked build index is saved under the PlayerPrefs key reachedlevel, currentLevel follows each
 * loaded scene with build index 3 or more, and levelCount marks the last level index. Respawn
 * starts a timer that Update polls, and when it expires the ResetManager broadcast runs. WinLevel
 * uses the three indexes to save progress and pick the next scene.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    public event Action ResetEvent = () => {};

    [SerializeField] private Player player;
    [SerializeField] private float respawnTime;

    private static int reachedlevel;
    private static int currentLevel;
    private static int levelCount;

    private float respawnTimeStart;

    private bool respawn;

    /// <summary>
    /// A second instance removes only this component, not its GameObject.
    /// </summary>
    private void Awake() {
        if (instance == null)
        {
            instance = this;
            return;
        }

        Destroy(this);
    }

    private void Start() {
        // Default 3 is the lowest build index that OnSceneLoaded treats as a level.
        reachedlevel = PlayerPrefs.GetInt("reachedlevel", 3);

        SceneManager.sceneLoaded += OnSceneLoaded;
        // Adding 2 turns the count into the last level's build index when levels fill indexes from
        // 3 up; e.g. six level scenes give 8.
        levelCount = SceneLoader.GetLevelScenesCount() + 2;
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene.buildIndex >= 3)
            currentLevel = scene.buildIndex;
    }

    // Update is called once per frame
    private void Update() {
        CheckRespawn();
    }

    public void Respawn()
    {
        respawnTimeStart = Time.time;
        respawn = true;
    }

    private void CheckRespawn()
    {
        // The respawn flag keeps this from firing before Respawn is called. E.g. with respawnTime
        // 2 and Respawn at 10 s, the reset runs on the first frame at or after 12 s.
        if (Time.time >= respawnTimeStart + respawnTime && respawn)
        {
            // Cleared first so each Respawn call triggers at most one reset.
            respawn = false;
            ResetManager.ResetScene();
        }
    }

    public void WinLevel()
    {
        int levelToBeLoaded = (currentLevel + 1);

        // E.g. with levelCount 8: from level 4 with reachedlevel 4, index 5 is saved and loaded.
        // From level 8, index 9 is past the end and the last build scene loads. Replaying level 3
        // with reachedlevel 6 loads 4 without touching progress.
        if (levelToBeLoaded > reachedlevel && levelToBeLoaded <= levelCount)
        {
            reachedlevel = levelToBeLoaded;
            Debug.Log("reachedlevel" + reachedlevel);

            PlayerPrefs.SetInt("reachedlevel", reachedlevel);
            SceneLoader.LoadSceneAsync(levelToBeLoaded);
        }
        else if (levelToBeLoaded > levelCount)
        {
            SceneLoader.LoadLevel(SceneManager.sceneCountInBuildSettings - 1);
        }
        else
        {
            SceneLoader.LoadSceneAsync(levelToBeLoaded);
        }
        

    }


   
}
