/*
 * An Actor whose dialogue depends on the PlayerPrefs keys "Mage" and "MageMaze". Start resets both
 * keys to 0, the "Navigate" action sets the maze key to 1, and once the maze key reaches 2 or more
 * this character no longer shows the talk prompt.
 */
using UnityEngine;

public class Mage : Actor
{

    protected override void Start()
    {
        base.Start();
        PlayerPrefs.SetInt("Mage", 0);
        PlayerPrefs.SetInt("MageMaze", 0);
    }
    public override void MakeAction(string action)
    {
        if(action == "Navigate")
        {
            PlayerPrefs.SetInt("MageMaze", 1);
        }
    }
    protected override void SelectSpeech()
    {
        // When the maze key is 1, "Navigate" is shown, and the switch below can still start
        // "Sleep" in the same call.
        if(PlayerPrefs.GetInt("MageMaze") == 1)
        {
            ShowSpeech("Navigate");
        }

        switch(PlayerPrefs.GetInt("Mage"))
        {
            // Values 0 and 1 both give "Sleep"; value 2 gives "Awake" only before the maze is
            // requested, and any other value shows nothing from this switch.
            case 0:
                ShowSpeech("Sleep");
                break;
            case 1:
                ShowSpeech("Sleep");
                break;
            case 2:
                if(PlayerPrefs.GetInt("MageMaze") == 0)
                    ShowSpeech("Awake");
                break;
            default:
                break;
        }
    }
    public void ActivateSpeech()
    {
        // Starts the "Help" speech directly, outside StartConversation.
        ShowSpeech("Help");
    }

    protected override void OnTriggerEnter(Collider other)
    {
        if(PlayerPrefs.GetInt("MageMaze") < 2)
            base.OnTriggerEnter(other);
    }
}
