/*
 * An Actor that moves the PlayerPrefs key "Ice" through states 1 to 4. Start sets the key to 1,
 * ending the "NotExpected" speech sets 2, entering a trigger tagged "Pit" sets 3, and ending the
 * "InPit" speech sets 4. SelectSpeech maps each state to its speech, and the "Reward" action
 * spawns Disc three units above this object.
 */
using TMPro;
using UnityEngine;

public class MageIce : Actor
{
    [SerializeField] private GameObject Disc;
    protected override void Start()
    {
        base.Start();
        PlayerPrefs.SetInt("Ice", 1);
    }
    protected override void OnTriggerEnter(Collider other)
    {
        // The base call still handles the player prompt; the Pit check runs separately and sets 3
        // whatever the current state is.
        base.OnTriggerEnter(other);
        if(other.tag == "Pit")
        {
            PlayerPrefs.SetInt("Ice", 3);
        }
    }
    public override void EndOfInteraction(string name)
    {
        // Unlocking runs first, so the state change below only affects the next SelectSpeech.
        base.EndOfInteraction(name);
        if(name == "NotExpected")
        {
            PlayerPrefs.SetInt("Ice", 2);
            return;
        }
        if (name == "InPit")
        {
            PlayerPrefs.SetInt("Ice", 4);
            return;
        }
    }
    public override void MakeAction(string action)
    {
        if (action == "Reward")
        {
            Instantiate(Disc, transform.position + Vector3.up * 3f, Quaternion.identity);
        }
    }
    protected override void SelectSpeech()
    {
        switch (PlayerPrefs.GetInt("Ice"))
        {
            case 1:
                ShowSpeech("NotExpected");
                break;
            case 2:
                ShowSpeech("GoToPit");
                break;
            case 3:
                ShowSpeech("InPit");
                break;
            case 4:
                ShowSpeech("End");
                break;
            // Any state outside 1 to 4 starts no speech.
            default: 
                break;
        }
    }
}
