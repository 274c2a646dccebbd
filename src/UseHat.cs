/*
 * Turns one use of the hat into an effect that depends on quest stage. Start builds name-keyed
 * lookups from the serialized ability objects and goal transforms, and sets "Twi" to stage 1. Use
 * checks several PlayerPrefs stages independently, and each matching stage moves or plays the
 * referenced ability object at the hat. When no stage matches, Use spawns a ParaspriteFly copy
 * instead. The checks are not exclusive, so a later block can move the Arrow an earlier block
 * placed: with "Twi" 1 and "Ice" 1, the arrow ends aimed at ThePit.
 */
using System.Collections.Generic;
using UnityEngine;

public class UseHat : MonoBehaviour
{
    private Transform HatPosition;
    [SerializeField]
    private HatAbilityDictionary HatAbilitiesDict;
    protected Dictionary<string, GameObject> HatAbilities;

    [SerializeField]
    private TransformDictionary TransformDict;
    protected Dictionary<string, Transform> Goals;
    void Start()
    {
        // Keys are the objects' names, so Use needs abilities named exactly Arrow, CloudBurst,
        // ControlPad, PitchPad and ParaspriteFly, and goals named Twi, MageActor and ThePit.
        HatAbilities = HatAbilitiesDict.ToDictionary();
        Goals = TransformDict.ToDictionary();
        PlayerPrefs.SetInt("Twi", 1);
        // Finds the child named HatPosition, whose position every effect in Use starts from.
        HatPosition = transform.Find("HatPosition");
    }

    public void Use()
    {
        // Any stage that produces an effect sets this flag; if it stays false, Use falls back to
        // the parasprite.
        bool HatAbilityUsed = false;
        if (PlayerPrefs.GetInt("Twi") >= 1)
        {
            switch (PlayerPrefs.GetInt("Twi"))
            {
                case 1:
                    HatAbilities["Arrow"].transform.position = HatPosition.position;
                    HatAbilities["Arrow"].transform.LookAt(Goals["Twi"].transform.position);
                    HatAbilityUsed = true;
                    break;
                case 2:
                    // Stage 2 parks the arrow at the world origin and plays the cloud burst's
                    // particles and sound at the hat.
                    HatAbilities["Arrow"].transform.position = Vector3.zero;
                    HatAbilities["CloudBurst"].transform.position = HatPosition.position;
                    HatAbilities["CloudBurst"].GetComponent<ParticleSystem>().Play();
                    HatAbilities["CloudBurst"].GetComponent<AudioSource>().Play();
                    HatAbilityUsed = true;
                    break;
            }
        }

        // Mage stage 1 aims the arrow at MageActor, while the MageMaze switch below runs for any
        // Mage value of 1 or more.
        if (PlayerPrefs.GetInt("Mage") >= 1)
        {
            if(PlayerPrefs.GetInt("Mage") == 1)
            {
                HatAbilities["Arrow"].transform.position = HatPosition.position;
                HatAbilities["Arrow"].transform.LookAt(Goals["MageActor"].transform.position);
                HatAbilityUsed = true;
            }

            switch (PlayerPrefs.GetInt("MageMaze"))
            {
                case 1:
                    // Drops the pad straight down onto the first collider below the hat, or leaves
                    // it at hat height when nothing lies below.
                    if(Physics.Raycast(HatPosition.position, Vector3.down, out RaycastHit HatDroppedPos1))
                    {
                        HatAbilities["ControlPad"].transform.position = HatDroppedPos1.point;
                    }
                    else
                    {
                        HatAbilities["ControlPad"].transform.position = HatPosition.position;
                    }
                    HatAbilityUsed = true;
                    break;
                case 2:
                    if (Physics.Raycast(HatPosition.position, Vector3.down, out RaycastHit HatDroppedPos2))
                    {
                        HatAbilities["ControlPad"].transform.position = HatDroppedPos2.point;
                    }
                    else
                    {
                        HatAbilities["ControlPad"].transform.position = HatPosition.position;
                    }
                    HatAbilityUsed = true;
                    break;
            }
        }

        if (PlayerPrefs.GetInt("Ice") >= 1)
        {
            switch (PlayerPrefs.GetInt("Ice"))
            {
                case 1:
                    HatAbilities["Arrow"].transform.position = HatPosition.position;
                    HatAbilities["Arrow"].transform.LookAt(Goals["ThePit"].transform.position);
                    HatAbilityUsed = true;
                    break;
                case 2:
                    HatAbilities["Arrow"].transform.position = HatPosition.position;
                    HatAbilities["Arrow"].transform.LookAt(Goals["ThePit"].transform.position);
                    HatAbilityUsed = true;
                    break;
            }
        }

        // Only the value 5 is handled, so a Gramophone value above 5 matches no case and leaves
        // HatAbilityUsed unchanged.
        if (PlayerPrefs.GetInt("Gramophone") >= 5)
        {
            switch (PlayerPrefs.GetInt("Gramophone"))
            {
                case 5:
                    if (Physics.Raycast(HatPosition.position, Vector3.down, out RaycastHit HatDroppedPos))
                    {
                        HatAbilities["PitchPad"].transform.position = HatDroppedPos.point;
                    }
                    else
                    {
                        HatAbilities["PitchPad"].transform.position = HatPosition.position;
                    }
                    HatAbilityUsed = true;
                    break;
            }

        }

        if (!HatAbilityUsed)
        {
            // Creates a new copy on each call, unlike the other abilities, which move their single
            // referenced object.
            Instantiate(HatAbilities["ParaspriteFly"], HatPosition.position, Quaternion.identity);
        }
    }

    [System.Serializable]
    private class HatAbility
    {
        /// <summary>
        /// This field is not serialized, so it stays empty until SetKey copies Value's name at
        /// runtime.
        /// </summary>
        private string key;
        public GameObject Value;
        public string Key => key;
        public void SetKey()
        {
            key = Value.name;
        }
    }
    [System.Serializable]
    private class HatAbilityDictionary
    {
        [SerializeField]
        private HatAbility[] items;
        public Dictionary<string, GameObject> ToDictionary()
        {
            Dictionary<string, GameObject> dict = new Dictionary<string, GameObject>();

            foreach (HatAbility i in items)
            {
                i.SetKey();
                // Add throws on a duplicate name, so two abilities with the same name stop the
                // lookup from being built; a null Value already fails inside SetKey.
                dict.Add(i.Key, i.Value);
            }

            return dict;
        }
    }

    [System.Serializable]
    private class TransformItem
    {
        private string key;
        public Transform Value;
        public string Key => key;
        public void SetKey()
        {
            key = Value.name;
        }
    }
    [System.Serializable]
    private class TransformDictionary
    {
        [SerializeField]
        private TransformItem[] items;
        public Dictionary<string, Transform> ToDictionary()
        {
            Dictionary<string, Transform> dict = new Dictionary<string, Transform>();

            foreach (TransformItem i in items)
            {
                i.SetKey();
                // Built the same name-keyed way as the abilities, so duplicate transform names
                // also throw.
                dict.Add(i.Key, i.Value);
            }

            return dict;
        }
    }
}
