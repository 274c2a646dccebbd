/*
 * Adds a MeshRenderer toggle to the scale animation: Show turns the renderer on before growing,
 * Hide turns it off only after shrinking finishes, and IsHide reports the renderer state instead
 * of the scale. In development builds, the D and A keys start Show and Hide.
 */
using System.Collections;
using UnityEngine;

public class MeshHideable : HideableBase
{
    [SerializeField] private MeshRenderer meshRenderer;

    public override bool IsHide() {  return !meshRenderer.enabled; }
    private void Update()
    {
        if (!Debug.isDebugBuild)
            return;
        if (Input.GetKeyDown(KeyCode.D))
        {
            StartCoroutine(Show());
        }
        if (Input.GetKeyDown(KeyCode.A))
        {
            StartCoroutine(Hide());
        }
    }

    public void DisableMesh()
    {
        // Hides instantly, without changing the scale or position.
        meshRenderer.enabled = false;
    }
    public override IEnumerator Hide()
    {
        // Waits for the full shrink to finish before turning off the renderer.
        yield return StartCoroutine(base.Hide());
        meshRenderer.enabled = false;
    }
    public override IEnumerator Show()
    {
        meshRenderer.enabled = true;
        yield return StartCoroutine(base.Show());
    }
}
