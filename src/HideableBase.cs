/*
 * Coroutines that squash the object vertically down to zero scale and grow it back to 1, shifting
 * its position so the bottom edge stays in place for a unit-height object with a centered pivot.
 * Each frame yields once, so both Hide and Show must run through StartCoroutine.
 */
using UnityEngine;
using System.Collections;

public class HideableBase : MonoBehaviour
{
    [SerializeField] protected float transformSpeed = 2f;
    private Vector3 StartPosition;
    public virtual IEnumerator Hide()
    {
        StartPosition = transform.position;
        while (transform.localScale.y > 0)
        {
            var y = transform.localScale.y;
            // Clamp guarantees that the scale lands on exactly 0, which is what ends the loop and
            // what IsHide compares against.
            y = Mathf.Clamp(y - transformSpeed * Time.deltaTime, 0f, 1f);
            transform.localScale = new Vector3(1, y, 1);
            // Lowers the object by half of the height it has lost; for example, y = 0.5 moves it
            // down by 0.25.
            y = (1f - y) / 2;
            transform.position = StartPosition - Vector3.up * y;
            yield return null;
        }
    }
    public virtual IEnumerator Show()
    {
        // Starts half a unit above the current position, which cancels the full 0.5 drop left by a
        // completed Hide; at y = 0, the object stays at its hidden position.
        StartPosition = transform.position + Vector3.up * 0.5f;
        while (transform.localScale.y < 1)
        {
            var y = transform.localScale.y;
            y = Mathf.Clamp(y + transformSpeed * Time.deltaTime, 0f, 1f);
            // The X and Z scale are forced to 1 in both directions.
            transform.localScale = new Vector3(1, y, 1);
            y = (y - 1f) / 2;
            transform.position = StartPosition + Vector3.up * y;
            yield return null;
        }
    }
    public virtual bool IsHide()
    {
        return transform.localScale.y == 0f;
    }
}
