using UnityEngine;
using UnityEngine.UI;

public class Options : MonoBehaviour
{
    [SerializeField] Slider volumeSlider;

    /// <summary>
    /// Loads the saved volume before subscribing, so setting the slider does not save it again.
    /// </summary>
    void OnEnable()
    {
        // The listener added when the panel was last shown goes first, so showing it again adds none.
        volumeSlider.onValueChanged.RemoveAllListeners();
        volumeSlider.value = SoundManager.instance.Load();
        // Each change is saved and then applied.
        volumeSlider.onValueChanged.AddListener(x => { SoundManager.instance.SaveVolume(volumeSlider.value); SoundManager.instance.ChangeVolume(volumeSlider.value); });
    }
}
