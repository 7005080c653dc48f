using UnityEngine;

public abstract class Resettable : MonoBehaviour
{
    // Reset this particular object
    public abstract void ResetHandler();

    // Subscribe to reset events
    protected virtual void SubscribeToEvent()
    {
        // Nothing here subscribes automatically; subclasses must call this, and OnDestroy
        // unsubscribes through the same Instance.
        ResetManager.Instance.ResetEvent += ResetHandler;
    }

    // Unsubscribe from reset events
    protected virtual void OnDestroy()
    {
        ResetManager.Instance.ResetEvent -= ResetHandler;
    }
}
