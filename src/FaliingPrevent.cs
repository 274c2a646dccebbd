/*
 * Teleports any collider that stays inside this trigger to the position of this object's first
 * child, which is read once at Start.
 */
using UnityEngine;

public class FaliingPrevent : MonoBehaviour
{
    private void Start()
    {
        ReturnPoint = transform.GetChild(0).position;
    }
    private void OnTriggerStay(Collider other)
    {
        other.transform.position = ReturnPoint;
    }
    private Vector3 ReturnPoint;
}
