/*
 * Plays background music chosen by the active scene's build index, on an AudioSource it adds to
 * itself, and holds the master volume. The volume comes from the PlayerPrefs key musicVolume,
 * default 1, and is applied to AudioListener.volume. Start plays music for the scene already open
 * and subscribes to sceneLoaded for each later load. A second instance removes only its own
 * component.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;

    [SerializeField]
    AudioClip forestBGM;

    [SerializeField]
    AudioClip iceBGM;

    [SerializeField]
    AudioClip lavaBGM;

    [SerializeField]
    AudioClip menusBGM;

    [SerializeField]
    AudioClip winBGM;

    private AudioSource backgroundMusic;

    private static float backgroundVolume;

    private void Awake() {
        if (instance == null)
        {
            instance = this;
            return;
        }

        Destroy(this);
    }

    // Start is called before the first frame update
    private void Start() {

        backgroundMusic = gameObject.AddComponent<AudioSource>();
        backgroundVolume = Load();
        ChangeVolume(backgroundVolume);

        backgroundMusic.playOnAwake = true;

        SceneManager.sceneLoaded += OnSceneLoaded;
        // The scene open at Start has already loaded, so it is handled here rather than by the
        // sceneLoaded handler.
        PlaySceneAudio(SceneManager.GetActiveScene());
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        Debug.Log("Scene Loaded:" + scene.buildIndex);

        PlaySceneAudio(scene);
    }

    public void PlaySceneAudio(Scene scene)
    {
      
        // Menu music plays for build index 0 and 2; Play is skipped if the source is already
        // playing.
        if (scene.buildIndex == 2 || scene.buildIndex == 0)
        {
            backgroundMusic.clip = menusBGM;
            if (backgroundMusic.isPlaying)
                return;

            backgroundMusic.Play();
            return;
        }

        // Checked before the index ranges so the last build scene gets win music even when its
        // index is 9 or more.
        if (scene.buildIndex == (SceneManager.sceneCountInBuildSettings - 1))
        {
            backgroundMusic.clip = winBGM;
            if (backgroundMusic.isPlaying && backgroundMusic.clip == winBGM)
                return;

            backgroundMusic.Play();
            return;
        }

        // Ranges run from highest down: 9 and up is ice, 6 to 8 lava, 3 to 5 forest; e.g. index 7
        // plays lava. Index 1 matches no branch and leaves the source untouched.
        if (scene.buildIndex >= 9)
        {
            backgroundMusic.clip = iceBGM;
            if (backgroundMusic.isPlaying && backgroundMusic.clip == iceBGM)
                return;

            backgroundMusic.Play();


        }
        else if (scene.buildIndex >= 6)
        {
            backgroundMusic.clip = lavaBGM;
            if (backgroundMusic.isPlaying && backgroundMusic.clip == lavaBGM)
                return;

            backgroundMusic.Play();

        }
        else if (scene.buildIndex >= 3)
        {
            backgroundMusic.clip = forestBGM;
            if (backgroundMusic.isPlaying && backgroundMusic.clip == forestBGM)
                return;

            backgroundMusic.Play();

        }
    }

    public void ChangeVolume(float value)
    {
        // This is the global listener volume, so it scales every sound, not only this source.
        AudioListener.volume = value;
    }

    public float Load()
    {

        // Default 1 means full volume when nothing has been saved.
        return PlayerPrefs.GetFloat("musicVolume", 1);

    }

    public void SaveVolume(float value)
    {
        PlayerPrefs.SetFloat("musicVolume", value);
    }

}
