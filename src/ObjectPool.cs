/*
 * Reuses GameObjects keyed only by name, so objects sharing a name share one queue. GetObject
 * reactivates a queued instance with the given object's name or instantiates a new one.
 * ReturnGameObject queues an instance under its name and deactivates it. New instances join a
 * queue only when they are returned.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool : MonoBehaviour
{
    private Dictionary<string, Queue<GameObject>> objectPool = new Dictionary<string, Queue<GameObject>>();

    public GameObject GetObject(GameObject gameObject)
    {
        if (objectPool.TryGetValue(gameObject.name, out var returnedGameObjects))
        {
            // A queue exists but is empty when every returned instance is back in use.
            if (returnedGameObjects.Count == 0)
            {
                return CreateNewObject(gameObject);
            }

            var returnedGameObject = returnedGameObjects.Dequeue();
            returnedGameObject.SetActive(true);
            return returnedGameObject;
        }
        else
        {
            return CreateNewObject(gameObject);
        }
    }

    private GameObject CreateNewObject(GameObject gameObject)
    {
        GameObject newGameObject = Instantiate(gameObject);
        // Instantiate appends "(Clone)" to the name. Restoring the prefab's name makes the
        // instance return to the same queue that GetObject reads.
        newGameObject.name = gameObject.name;
        return newGameObject;
    }

    public void ReturnGameObject(GameObject gameObject)
    {
        if (objectPool.TryGetValue(gameObject.name, out var existingQueue))
        {
            existingQueue.Enqueue(gameObject);
        }
        else
        {
            var newQueue = new Queue<GameObject>();
            newQueue.Enqueue(gameObject);
            objectPool.Add(gameObject.name, newQueue);
        }

        // Deactivation is what marks a pooled object; GetObject sets it active again on reuse.
        gameObject.SetActive(false);
    }

}
