/*
 * Runs the level select screen: reads saved progress from the PlayerPrefs key reachedlevel, locks
 * buttons for levels not yet reached, and maps button i to build index i + 3. The reset button
 * deletes the saved keys and re-reads progress, and the back button returns to build index 0.
 * Picking a level records it in the static currentLevel and loads it through the loading scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelSelector : MonoBehaviour
{

    public static int currentLevel { get; set; }
    public static int levelReached { get; set; }

    public static int lastLevelIndex { get; private set; }
    [SerializeField] private Button[] levelButtons;
    [SerializeField] private Button resetProgressBtn;
    [SerializeField] private Button backBtn;


    // Start is called before the first frame update
    void Start()
    {
        UpdateProgress();

        SetLevelButtons();

        SetResetButton();

        lastLevelIndex = SceneLoader.GetLevelScenesCount() + 2;

        backBtn.onClick.AddListener(() =>
        {
            SceneLoader.LoadLevel(0);
        });
    }

    public void UpdateProgress()
    {
        levelReached = PlayerPrefs.GetInt("reachedlevel", 3);
        currentLevel = levelReached;


        for (int i = 0; i < levelButtons.Length; i++)
        {
            // E.g. with levelReached 5, buttons 0 to 2 (levels 3 to 5) stay usable and the rest
            // are disabled. This loop only disables buttons; it never re-enables one.
            if (i + 3 > levelReached)
            {
                levelButtons[i].interactable = false;
            }
        }
    }

    private void ResetProgress()
    {
        // Deleting win also clears the flag that MainMenu and PopUp check; reachedlevel then falls
        // back to 3 on the next read.
        PlayerPrefs.DeleteKey("win");
        PlayerPrefs.DeleteKey("reachedlevel");
        
        UpdateProgress();
    }

    private void LoadLevel(int index)
    {
        currentLevel = index;
        SceneLoader.LoadSceneAsync(index);
    }

    private void SetLevelButtons()
    {
        // Attach listeners to level buttons
        for (int i = 0; i < levelButtons.Length; i++)
        {
            // Copied per iteration because a lambda capturing the for variable i would see its
            // final value in every button.
            int levelIndex = i + 3;
            levelButtons[i].onClick.AddListener(() =>
            {
                Debug.Log(levelIndex);
                LoadLevel(levelIndex);
            });
        }
    }

    void SetResetButton()
    {
        resetProgressBtn.onClick.AddListener(ResetProgress);
    }
}
