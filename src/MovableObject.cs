/*
 * Moves this object along its local up axis at moveSpeed until it has covered distance units. It
 * then moves back toward where it started at the same speed and repeats once it arrives. E.g.
 * speed 10 and distance 20 take about two seconds each way.
 */
using UnityEngine;

public class MovableObject : MonoBehaviour
{
    [SerializeField] private float moveSpeed =  10f;
    [SerializeField] private float distance =  20f;

    [SerializeField] private bool vertical;
    [SerializeField] private bool horizontal;

    private float distanceTraveled;

    private Vector3 startPosition;
    // Start is called before the first frame update
    private void Start() {
        startPosition = transform.position;
    }

    // Update is called once per frame
    private void Update() {
        Move();
    }

    private void Move() {
        if (distanceTraveled < distance)
        {
            var previousPosition = transform.position;
            transform.Translate(Vector3.up * Time.deltaTime * moveSpeed);
            // Measured from the actual displacement, so the last step can overshoot distance by up
            // to one frame of travel.
            distanceTraveled += Vector3.Distance(previousPosition, transform.position);

            return;
        }

        ReturnToStartPos();
        // MoveTowards lands exactly on startPosition once within one step, so this matches on
        // arrival and restarts the outward leg.
        if (transform.position == startPosition)
            distanceTraveled = 0f;
  
    }

    private void ReturnToStartPos()
    {
        transform.position = Vector3.MoveTowards(transform.position, startPosition, moveSpeed * Time.deltaTime);
    }
}
