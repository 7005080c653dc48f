/*
 * Before the first scene loads, instantiates the Main prefab from Resources and keeps it across
 * every later scene load.
 */
using UnityEngine;

public class Main : MonoBehaviour
{

    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    public static void LoadMain()
    {
        GameObject.DontDestroyOnLoad(GameObject.Instantiate(Resources.Load("Main")) as GameObject);
    }

}
