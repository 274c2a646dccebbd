/*
 * Shows an actor's lines one by one in the shared SpeechBox, tinted with the given color,
 * advancing on each Submit press. A line's Action goes to the actor as the line appears; after the
 * last line the box is hidden and the actor gets this Speech's name.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Speech : MonoBehaviour
{
    [System.Serializable] private class Line
    {
        public string Text;
        public string Action;
    }

    [SerializeField] private Line[] lines;
    private Actor actor;
    private GameObject SpeechBox;
    private int current = -1;
    private int startFrame;

    public void StartConversation(Color color)
    {
        actor = transform.parent.parent.GetComponent<Actor>();
        SpeechBox = GameObject.Find("Canvas").transform.Find("SpeechBox").gameObject;
        SpeechBox.SetActive(true);
        SpeechBox.GetComponent<Image>().color = color;
        startFrame = Time.frameCount;
        ShowLine(0);
    }

    private void Update()
    {
        // A current of -1 means idle; the frame check keeps the press that opened the talk from
        // also skipping its first line.
        if (current == -1 || !Input.GetButtonDown("Submit") || Time.frameCount == startFrame)
            return;
        if (current + 1 < lines.Length)
        {
            ShowLine(current + 1);
            return;
        }
        current = -1;
        SpeechBox.SetActive(false);
        actor.EndOfInteraction(name);
    }

    private void ShowLine(int index)
    {
        current = index;
        SpeechBox.GetComponentInChildren<TMP_Text>().text = lines[index].Text;
        if (!string.IsNullOrEmpty(lines[index].Action))
            actor.MakeAction(lines[index].Action);
    }
}
