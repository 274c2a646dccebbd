/*
 * A navigating actor whose speeches and actions read and advance quest stages saved in
 * PlayerPrefs. The "Twi" and "Gramophone" integers choose its speeches in SelectSpeech, while
 * MakeAction and EndOfInteraction write new stage values. Movement needs two things first:
 * LockActor must unlock it, and ActivateAgent must enable the NavMeshAgent. GoToPosition then
 * starts a run that Update stops near the goal. The "End" action begins a timed chain that reveals
 * three end objects one after another.
 */
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Twi : Actor
{
    [SerializeField]
    private Transform Goal;
    [SerializeField]
    private ParticleSystem FirstPinkie;
    [SerializeField]
    private ParticleSystem EndPinkie;
    [SerializeField]
    private GameObject End;
    [SerializeField]
    private GameObject Tnx;
    [SerializeField]
    private GameObject Quit;

    private PlayerCtrl player;
    private NavMeshAgent agent;
    private Animator anim;
    private SpriteRenderer sprite;
    private Vector3 PriorPosition;

    private float MaxDistance = 5;

    /// <summary>
    /// Update skips all movement handling until LockActor is called with false.
    /// </summary>
    private bool locked = true;
    protected override void Start()
    {
        base.Start();
        anim = GetComponent<Animator>();
        agent = GetComponent<NavMeshAgent>();
        sprite = GetComponent<SpriteRenderer>();
        PriorPosition = transform.position;

        player = FindAnyObjectByType<PlayerCtrl>();
    }

    protected override void Update()
    {
        base.Update();
        if(!locked && agent.enabled)
        {
            // Stops the run within 2.5 units of the goal, and checks pathPending so that a run is
            // not stopped before its path exists.
            if(!agent.pathPending && agent.remainingDistance < 2.5f)
            {
                anim.SetBool("Run", false);
                agent.isStopped = true;
            }
            // Turns the sprite to face left when the agent's next position lies left of last
            // frame's position, and to face right otherwise.
            if(agent.nextPosition.x - PriorPosition.x < 0)
            {
                sprite.flipX = true;
            }
            else
            {
                sprite.flipX = false;
            }
            PriorPosition = transform.position;
        }
    }

    public void EndSpeech()
    {
        ShowSpeech("End");
        player.LockPlayer(true);
    }

    public void ActivateAgent()
    {
        // TwiQuest calls this, and the 0.44 s delay matches the delay it uses to destroy the Book.
        Invoke("DelayActivateAgent", 0.44f);
    }

    private void DelayActivateAgent()
    {
        transform.rotation = Quaternion.Euler(Vector3.zero);
        agent.enabled = true;
    }

    protected override void LockActor(bool locking = true)
    {
        locked = locking;
    }

    public void GoToPosition(Vector3 goal)
    {
        anim.SetBool("Run", true);
        agent.SetDestination(goal);
        agent.isStopped = false;
    }

    public override void EndOfInteraction(string name)
    {
        base.EndOfInteraction(name);
        if(name == "Gramophone")
        {
            PlayerPrefs.SetInt("Gramophone", 2);
        }
    }

    protected override void SelectSpeech()
    {
        // Both switches can run in one call, so a Twi speech and a Gramophone speech may both be
        // requested. At Twi stage 3, "Thx" is only requested while "Gramophone" is still 0.
        switch (PlayerPrefs.GetInt("Twi"))
        {
            case 1:
                ShowSpeech("FirstMeet");
                break;
            case 2:
                ShowSpeech("Second");
                break;
            case 3:
                if(PlayerPrefs.GetInt("Gramophone") == 0)
                {
                    ShowSpeech("Thx");
                }
                break;
        }

        switch (PlayerPrefs.GetInt("Gramophone"))
        {
            case 1:
                ShowSpeech("Gramophone");
                break;
            case 2:
                ShowSpeech("Token");
                break;
            case 3:
                ShowSpeech("BuckAbility");
                break;
            case 4:
                ShowSpeech("Disc");
                break;
            case 5:
                ShowSpeech("Adjust");
                break;
        }
    }

    public override void MakeAction(string action)
    {
        if(action == "Told")
        {
            // Stage 2 is the value TwiQuest waits for before it reacts to the "Twi" trigger.
            PlayerPrefs.SetInt("Twi", 2);
        }
        else if(action == "Go")
        {
            GoToPosition(Goal.position);
        }
        else if (action == "GiveToken")
        {
            GetComponent<TwiQuest>().GiveToken();
            // Setting "Mage" to 1 makes UseHat aim its arrow at MageActor.
            PlayerPrefs.SetInt("Mage", 1);
        }
        else if (action == "Start")
        {
            FirstPinkie.Play();
        }
        else if (action == "End")
        {
            EndPinkie.Play();
            // TheEnd first fires 2 s later and reschedules itself, so End appears at 2 s, Tnx at 7
            // s and Quit at 12 s after this action.
            Invoke("TheEnd", 2);
        }
    }

    /// <summary>
    /// Each call activates the first of End, Tnx and Quit that is still inactive. Only the End step
    /// requests the "NotExist" speech and locks the player.
    /// </summary>
    private void TheEnd()
    {
        if (!End.activeSelf)
        {
            ShowSpeech("NotExist");
            player.LockPlayer(true);
            End.SetActive(true);
            Invoke("TheEnd", 5);
        }
        else if (!Tnx.activeSelf)
        {
            Tnx.SetActive(true);
            Invoke("TheEnd", 5);
        }
        else if (!Quit.activeSelf)
        {
            Quit.SetActive(true);
        }
    }
}
