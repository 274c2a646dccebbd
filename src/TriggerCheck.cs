/*
 * Latches isTrigged once a collider tagged Player enters; it is never cleared here.
 */
using UnityEngine;

public class TriggerCheck : MonoBehaviour
{
    public bool isTrigged = false;

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
            isTrigged = true;
    }
}
