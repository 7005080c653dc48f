/*
 * Wires the main menu buttons: play resumes saved progress, level select opens build index 2
 * directly, and exit quits the application.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    [SerializeField] private Button playBtn;
    [SerializeField] private Button exitBtn;
    [SerializeField] private Button optionsBtn;
    [SerializeField] private Button levelSelectBtn;

    // Start is called before the first frame update
    private void Start() {
        playBtn.onClick.AddListener(PlayGame);
        exitBtn.onClick.AddListener(QuitGame);
        levelSelectBtn.onClick.AddListener(EnterLevelSelect);

    }

    private void EnterLevelSelect()
    {
        SceneLoader.LoadLevel(2);
    }

    private void PlayGame()
    {
        // The win key, set by PopUp on first reaching the final scene, sends play straight to the
        // last build scene instead of a level.
        if (PlayerPrefs.HasKey("win"))
        {
            SceneLoader.LoadLevel(SceneManager.sceneCountInBuildSettings - 1);
        }
        else
        {
            // Otherwise the saved level, or build index 3 if none was saved, is loaded through the
            // loading scene.
            SceneLoader.LoadSceneAsync(PlayerPrefs.GetInt("reachedlevel",3));
        }
    }

    private void QuitGame()
    {
        Application.Quit();
    }

}
