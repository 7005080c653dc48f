/*
 * Pauses and resumes play from a pause button, a play button or the Escape key. While paused it
 * shows optionsMenu and sets the global Time.timeScale to 0, and to 1 otherwise. The back button
 * loads build index 0 and the quit button exits the application.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

public class PauseGameMenu : MonoBehaviour
{
    [SerializeField] private Button pauseButton;
    [SerializeField] private Button PlayButton;
    [SerializeField] private Button backBtn;
    [SerializeField] private Button quitBtn;

    private bool isPaused;

    [SerializeField] private GameObject optionsMenu;

    // Start is called before the first frame update
    private void Start() {

        pauseButton.onClick.AddListener(Pause);
        PlayButton.onClick.AddListener(Play);

        backBtn.onClick.AddListener(() =>
        {
            SceneLoader.LoadLevel(0);
            // timeScale is global and survives scene loads, so leaving while paused would
            // otherwise open the menu frozen.
            Time.timeScale = 1f;
        });

        quitBtn.onClick.AddListener(() =>
        {
            Application.Quit();
        });


    }

    // Update is called once per frame
    private void Update() {

        // Update still runs at timeScale 0, so Escape can unpause.
        if (Keyboard.current.escapeKey.wasPressedThisFrame)
        {
            if (isPaused)
            {
                Play();
            }
            else
            {
                Pause();
            }

        }
    }

    private void Pause()
    {
        isPaused = true;
        optionsMenu.SetActive(true);
        Time.timeScale = 0;
    }

    private void Play()
    {
        isPaused = false;
        optionsMenu.SetActive(false);
        Time.timeScale = 1;

    }

}
