/*
 * A sliding maze drawn by scrolling the Mage material's texture offset across four walls in turn.
 * Button calls shift the offset. When it comes within 0.15 of the current stage's goal, that wall
 * reverts to Void, its teleport turns off, and the next wall receives the material with a new
 * starting offset. Finishing the first stage sets "MageMaze" to 2 and finishing the last sets it
 * to 3 and spawns IceBlock. Walls and Teleports need at least four entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class MageControlPad : MonoBehaviour
{

    private Mage mage;

    private Vector2 Goal1 = new Vector2(-1.27f, -1.24f);
    private Vector2 Goal2 = new Vector2(-1.26f, -0.86f);
    private Vector2 Goal3 = new Vector2(-1.28f, 0.31f);
    private Vector2 Goal4 = new Vector2(0.44f, -0.77f);

    [SerializeField] private Material Mage;
    [SerializeField] private Material Void;
    [SerializeField] private List<GameObject> Walls;
    [SerializeField] private List<GameObject> Teleports;
    [SerializeField] private GameObject IceBlock;

    /// <summary>
    /// Current stage from 0 to 3; after the last goal it becomes 4, and no further stage matches.
    /// </summary>
    private int wallID = 0;

    private void Start()
    {
        Walls[0].GetComponent<Renderer>().material = Mage;
        Mage.mainTextureOffset = new Vector2(0.21f, 0.18f);
        mage = FindAnyObjectByType<Mage>();
    }

    private void MakeOffset(float x, float y)
    {
        x += Mage.mainTextureOffset.x;
        y += Mage.mainTextureOffset.y;
        // Offsets only move downward through ButtonPressed, so each axis wraps from below its
        // lower bound back to near the top.
        if(x < -1.55f)
        {
            x = 0.54f;
        }
        if(y < -1.57f)
        {
            y = 0.53f;
        }
        Mage.mainTextureOffset = new Vector2(x, y);

        // Distance is measured in offset units; for example, (-1.20, -1.20) is about 0.08 from
        // Goal1 and clears the first stage.
        if(wallID == 0 && Vector2.Distance(Mage.mainTextureOffset, Goal1) <= 0.15f)
        {
            Walls[wallID].GetComponent<Renderer>().material = Void;
            Teleports[wallID].SetActive(false);
            wallID++;
            Walls[wallID].GetComponent<Renderer>().material = Mage;
            Mage.mainTextureOffset = new Vector2(0.27f, -1.28f);
            Teleports[wallID].SetActive(true);
            PlayerPrefs.SetInt("MageMaze", 2);
        }
        else if (wallID == 1 && Vector2.Distance(Mage.mainTextureOffset, Goal2) <= 0.15f)
        {
            Walls[wallID].GetComponent<Renderer>().material = Void;
            Teleports[wallID].SetActive(false);
            wallID++;
            Walls[wallID].GetComponent<Renderer>().material = Mage;
            Mage.mainTextureOffset = new Vector2(0.31f, -1.24f);
            Teleports[wallID].SetActive(true);
        }
        else if (wallID == 2 && Vector2.Distance(Mage.mainTextureOffset, Goal3) <= 0.15f)
        {
            Walls[wallID].GetComponent<Renderer>().material = Void;
            Teleports[wallID].SetActive(false);
            wallID++;
            Walls[wallID].GetComponent<Renderer>().material = Mage;
            Mage.mainTextureOffset = new Vector2(-1.31f, 0.19f);
            Teleports[wallID].SetActive(true);
            // Invoked by name, so renaming AskHelp breaks this call; it fires 10 seconds after the
            // fourth stage begins.
            Invoke("AskHelp", 10f);
        }
        else if (wallID == 3 && Vector2.Distance(Mage.mainTextureOffset, Goal4) <= 0.15f)
        {
            Walls[wallID].GetComponent<Renderer>().material = Void;
            Teleports[wallID].SetActive(false);
            PlayerPrefs.SetInt("MageMaze", 3);
            Instantiate(IceBlock);
            wallID++;
        }
    }

    void AskHelp()
    {
        // Asks for help only if the last goal has not been reached by then.
        if(wallID < 4)
            mage.ActivateSpeech();
    }

    public void ButtonPressed(string button)
    {
        if (button == "Left")
        {
            // Half of the frame time per call; a 0.02 s step moves the offset by 0.01.
            MakeOffset(-Time.deltaTime / 2, 0);
        }
        else if (button == "Up")
        {
            MakeOffset(0, -Time.deltaTime / 2);
        }
    }
}
