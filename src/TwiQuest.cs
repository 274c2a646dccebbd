/*
 * Advances Twi's quest stages every frame. At start it resets "Gramophone" to 0. It then moves
 * "Twi" from 2 to 3 once the "Twi" trigger is set, and moves "Gramophone" from 0 to 1 once
 * "TwiTrigger" is set.
 */
using UnityEngine;

public class TwiQuest : MainGameManager
{
    [SerializeField]
    private GameObject Book;
    [SerializeField]
    private GameObject Token;
    private void Start()
    {
        PlayerPrefs.SetInt("Gramophone", 0);
    }

    private void Update()
    {
        if(PlayerPrefs.GetInt("Twi") == 2 && Triggers["Twi"].isTrigged)
        {
            Destroy(Book, 0.44f);
            Triggers["Twi"].GetComponent<Twi>().ActivateAgent();
            PlayerPrefs.SetInt("Twi", 3);
        }

        if(PlayerPrefs.GetInt("Gramophone") == 0 && Triggers["TwiTrigger"].isTrigged)
        {
            PlayerPrefs.SetInt("Gramophone", 1);
        }
    }

    public void GiveToken()
    {
        // The token spawns two units along this object's local right axis.
        Instantiate(Token, transform.TransformPoint(Vector3.right * 2), Quaternion.identity);
    }
}
