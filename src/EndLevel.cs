/*
 * Each physics step casts a ray down from this object. When the first collider it hits is tagged
 * Player, it calls GameManager.WinLevel and draws the debug ray red; otherwise it draws it green.
 */
using UnityEngine;
using UnityEngine.InputSystem.LowLevel;
using UnityEngine.LowLevel;

public class EndLevel : MonoBehaviour
{
    [SerializeField] private float rayLength = 10f;

    private void FixedUpdate() {
        SetRayCast();
    }

    public void SetRayCast()
    {
        RaycastHit2D hit = Physics2D.Raycast(gameObject.transform.position, Vector2.down, rayLength);

        // Only the nearest collider within rayLength is checked, so anything between this object
        // and the player hides the player.
        if (hit.collider != null && hit.collider.tag == "Player")
        {
            Debug.DrawRay(gameObject.transform.position, Vector3.down * rayLength, Color.red);
            GameManager.instance.WinLevel();
            // Stops casting once won, so later physics steps before the next scene opens load nothing.
            enabled = false;
            return;
        }

        Debug.DrawRay(gameObject.transform.position, Vector3.down * rayLength, Color.green);
    }

}
