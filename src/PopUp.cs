/*
 * The first time the final scene is shown, sets the PlayerPrefs key win and shows the win text
 * with the panel hidden. On later visits it shows the panel without the text. The buttons lead to
 * build index 0 or quit.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopUp : MonoBehaviour
{
    [SerializeField] private Button backBtn;
    [SerializeField] private Button quitBtn;
    [SerializeField] private Text winText;
    [SerializeField] private GameObject panel;
    // Start is called before the first frame update
    private void Start() {

        if (!PlayerPrefs.HasKey("win"))
        {
            // MainMenu checks this key to send play straight to this scene.
            PlayerPrefs.SetInt("win", 1);
            winText.enabled = true;
            panel.SetActive(false);
        }
        else
        {
            panel.SetActive(true);
            winText.enabled = false;
        }
        
        backBtn.onClick.AddListener(() =>
        {
            SceneLoader.LoadLevel(0);
        });

        quitBtn.onClick.AddListener(() =>
        {
            Application.Quit();
        });

    }

}
