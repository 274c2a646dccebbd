/*
 * Moves the player over the ground plane from the Horizontal and Vertical axes at speed units per
 * second and uses the hat on Fire1; LockPlayer suspends both.
 */
using UnityEngine;

public class PlayerCtrl : MonoBehaviour
{
    [SerializeField] private float speed = 5f;
    private UseHat hat;
    private bool isLock = false;

    private void Start()
    {
        hat = GetComponent<UseHat>();
    }

    private void Update()
    {
        if (isLock)
            return;
        transform.position += new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical")) * speed * Time.deltaTime;
        if (Input.GetButtonDown("Fire1"))
        {
            hat.Use();
        }
    }

    public void LockPlayer(bool locking)
    {
        isLock = locking;
    }
}
