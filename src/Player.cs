using UnityEngine;

// The player; its object is found by its tag, "Player".
public class Player : MonoBehaviour
{
}
