/*
 * Each test starts from a cleared Engine and empty PlayerPrefs, with Scenes.All registered as
 * scene builders only the first time. Since this is static state, parallel test runs are turned
 * off for the assembly. Helpers step frames of 1/60 second with named inputs held, and find, read,
 * place and compare objects by name.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest
{
    protected GameTest()
    {
        Engine.Clear();
        PlayerPrefs.DeleteAll();
        if (SceneManager.Builders.Count == 0)
            SceneManager.Builders.AddRange(Scenes.All);
    }

    protected static void Frames(int count, params string[] held)
    {
        for (var i = 0; i < count; i++)
            Engine.Frame(1f / 60, held);
    }

    /// <summary>
    /// Holding Submit for one frame and then releasing it for one keeps back-to-back presses apart
    /// by a frame with the key up.
    /// </summary>
    protected static void Submit(int times = 1)
    {
        for (var i = 0; i < times; i++)
        {
            Frames(1, "Submit");
            Frames(1);
        }
    }

    protected static GameObject Find(string name) => GameObject.Find(name);
    protected static string Shown(string name) => Find(name)?.GetComponent<TMP_Text>().text;
    protected static Vector3 At(string name) => Find(name).transform.position;
    protected static void Put(string name, float x, float y, float z) => Find(name).transform.position = new Vector3(x, y, z);
    protected static void Near(Vector3 expected, Vector3 actual) => Assert.InRange(Vector3.Distance(expected, actual), 0, 0.01f);
}
