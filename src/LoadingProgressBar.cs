using UnityEngine;
using UnityEngine.UI;

public class LoadingProgressBar : MonoBehaviour
{
    [SerializeField] private Slider loadingBar;

    // Update is called once per frame
    private void Update() {
        // Polled every frame; shows 1 when no asynchronous load has started.
        loadingBar.value = SceneLoader.GetLoadingProgress();
    }
}
