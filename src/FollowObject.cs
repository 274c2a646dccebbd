/*
 * Moves this object toward a target each frame, optionally copying the target's rotation and
 * keeping the world-space offset captured at Start.
 */
using UnityEngine;

public class FollowObject : MonoBehaviour
{
    [SerializeField] private Transform FollowTo;
    [SerializeField, Range(0f, 1f)] private float lerp = 1f;
    [SerializeField, Range(1f, 100f)] private float speed = 10f;
    [SerializeField] private bool andRotation;
    [SerializeField] private bool keepOffset;
    [SerializeField] private bool useDeltaTime;

    private Vector3 offset = Vector3.zero;

    void Start()
    {
        if (keepOffset)
        {
            // The offset is a plain world vector, so it does not turn when the target rotates.
            offset = transform.position - FollowTo.position;
        }
    }

    private void Update()
    {
        if (useDeltaTime)
        { 
            // The interpolation factor is deltaTime times speed, so 0.016 s at speed 10 closes 16%
            // of the gap; Lerp clamps the factor to 1, so large values snap to the target.
            transform.position = Vector3.Lerp(transform.position, FollowTo.position + offset, Time.deltaTime * speed);
        }
        else
        {
            // A fixed fraction per frame: 1 snaps exactly, and smaller values converge faster at
            // higher frame rates.
            transform.position = Vector3.Lerp(transform.position, FollowTo.position + offset, lerp);
        }
        
        if (andRotation)
        {
            transform.rotation = FollowTo.rotation;
        }
    }
}
