using UnityEngine;

public class SceneLoaderCallback : MonoBehaviour
{
    private bool isFirstUpdate = true;

    // Update is called once per frame
    private void Update() {

        // Fires only once, after this scene is loaded and updating, to start the pending load.
        if (isFirstUpdate)
        {
            isFirstUpdate = false;

            SceneLoader.Callback();
        }
    }
}
