/*
 * Runs proximity-triggered conversations for a character. When a collider tagged "Player" enters
 * this object's trigger, the shared interact prompt appears. A Submit press then locks the player
 * and the actor, and the subclass picks a speech in SelectSpeech by calling ShowSpeech. Speeches
 * are the Speech components under the child "SpeechesEN" or "SpeechesRU", chosen by the
 * PlayerPrefs "Language" key and re-collected whenever that key changes. EndOfInteraction unlocks
 * both sides and starts a one-second cooldown before Submit can open a new conversation.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class Actor : MonoBehaviour
{
    /// <summary>
    /// Static, so the player and prompt box are looked up once and shared by every Actor in the
    /// scene.
    /// </summary>
    private static PlayerCtrl Player;
    private static GameObject InteractionBox;
    [SerializeField] private Color BoxColor;
    protected bool isLock = false;
    private bool isNear = false;
    private bool isConversation = false;
    private List<Speech> speeches = new List<Speech>();
    /// <summary>
    /// -1 means no cooldown; any other value is the seconds elapsed since the last conversation
    /// ended.
    /// </summary>
    private float Timer = -1;
    private bool isEn = true;

    private void Awake()
    {
        if (Player == null)
            Player = FindFirstObjectByType<PlayerCtrl>();
    }

    protected virtual void Start()
    {
        if (InteractionBox == null)
            InteractionBox = GameObject.Find("Canvas").transform.Find("InteractBox").gameObject;
        Transform speechRoot;
        // Language 0 selects English; any other value selects the Russian speech root.
        if (PlayerPrefs.GetInt("Language") == 0)
        {
            speechRoot = transform.Find("SpeechesEN");
        }
        else
        {
            speechRoot = transform.Find("SpeechesRU");
            isEn = false;
        }

        if (speechRoot != null)
        {
            speechRoot.GetComponentsInChildren<Speech>(speeches);
        }
    }
    protected virtual void Update()
    {
        // Only the values 0 and 1 trigger a reload here, and isEn keeps the reload to a single
        // frame per change.
        if(PlayerPrefs.GetInt("Language") == 0 && !isEn)
        {
            var speechRoot = transform.Find("SpeechesEN");

            if (speechRoot != null)
            {
                speechRoot.GetComponentsInChildren<Speech>(speeches);
            }
            isEn = true;
        }
        if (PlayerPrefs.GetInt("Language") == 1 && isEn)
        {
            var speechRoot = transform.Find("SpeechesRU");

            if (speechRoot != null)
            {
                speechRoot.GetComponentsInChildren<Speech>(speeches);
            }
            isEn = false;
        }
        // Cooldown ticks from 0 up to 1 second and then returns to -1, so at 50 fps a Submit press
        // is ignored for about 50 frames after EndOfInteraction.
        if (Timer != -1)
        {
            Timer += Time.deltaTime;
            if (Timer >= 1)
                Timer = -1;
        }
        if (isNear && !isLock && Input.GetButtonDown("Submit") && Timer == -1)
        {
            StartConversation();
        }
    }
    public void StartConversation()
    {
        isConversation = true;
        InteractionBox.SetActive(false);
        Player.LockPlayer(true);
        LockActor();
        SelectSpeech();
        // isLock stays true until EndOfInteraction, so Update cannot restart a conversation that
        // is already running.
        isLock = true;
    }
    protected virtual void SelectSpeech()
    {
    }
    protected virtual void LockActor(bool locking = true)
    {
    }
    protected void ShowSpeech(string name)
    {
        // Matches on the Speech GameObject's name and starts only the first match; if no name
        // matches, nothing is shown.
        foreach (var speech in speeches)
            if (speech.name == name)
            {
                speech.StartConversation(BoxColor);
                return;
            }
    }
    public virtual void EndOfInteraction(string name)
    {
        Player.LockPlayer(false);
        LockActor(false);
        // Setting 0 starts the cooldown that Update counts toward 1.
        Timer = 0;
        isConversation = false;
        isLock = false;
    }
    public virtual void MakeAction(string action)
    {
    }
    protected virtual void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            isNear = true;
            InteractionBox.SetActive(true);
            if (PlayerPrefs.GetInt("Language") == 0)
                InteractionBox.GetComponentInChildren<TMP_Text>().text = "Talk";
            else
                InteractionBox.GetComponentInChildren<TMP_Text>().text = "Говорить";
        }
    }
    protected virtual void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            isNear = false;
            InteractionBox.SetActive(false);
        }
    }
}
