/*
 * A single persistent instance broadcasts ResetEvent, to which Resettable components subscribe
 * their ResetHandler; ResetScene raises it through the static Instance.
 */
using System;
using UnityEngine;

public class ResetManager : MonoBehaviour
{
    public static ResetManager Instance { get; private set; }
    /// <summary>
    /// Starting with an empty handler lets the event be raised with no subscribers.
    /// </summary>
    public event Action ResetEvent = () => {};

    private void Awake() {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(Instance);
            return;
        }

        // Removes only the duplicate component.
        Destroy(this);
    }

    public static void ResetScene()
    {
        Instance.ResetEvent();
    }

}
