/*
 * While a collider tagged "Numget" or "Player" stays in this trigger, forwards this GameObject's
 * name to the pad on each physics step, so only objects named "Left" or "Up" have any effect.
 */
using UnityEngine;

public class MageControllButton : MonoBehaviour
{
    private MageControlPad pad;
    void Start()
    {
        pad = FindAnyObjectByType<MageControlPad>();
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.tag == "Numget" || other.tag == "Player")
        {
            pad.ButtonPressed(name);
        }
    }
}
