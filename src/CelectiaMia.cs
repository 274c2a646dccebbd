/*
 * An actor whose only speech is "Hi", whose text hue cycles every frame, and whose "FetchTwi"
 * action sends the scene's Twi to this actor's position.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CelectiaMia : Actor
{
    [SerializeField]
    private TMP_Text text;
    protected override void Start()
    {
        base.Start();
    }

    protected override void SelectSpeech()
    {
        ShowSpeech("Hi");
    }
    protected override void Update()
    {
        base.Update();

        Color.RGBToHSV(text.color, out float H, out float S, out float V);
        // The hue advances one full turn per second and wraps, so 0.95 plus a 0.1 s frame gives
        // 0.05.
        H = (H + Time.deltaTime) % 1;
        text.color = Color.HSVToRGB(H, S, V);
    }

    public override void MakeAction(string action)
    {
        if (action == "FetchTwi")
        {
            FindAnyObjectByType<Twi>().GoToPosition(transform.position);
        }
    }
}
