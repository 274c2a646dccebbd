/*
 * Runs the game from console commands: loads the scene whose index is the first argument (0 if
 * none), then each input line either calls a method by name, moves an object, or steps frames with
 * given buttons and axes held. After each step Show compares a snapshot of every live object with
 * the previous one and prints only what changed, prefixed with the frame number.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    private static Dictionary<GameObject, (bool shown, string text, Vector3 position, bool playing)> seen = new Dictionary<GameObject, (bool, string, Vector3, bool)>();

    public static void Main(string[] args)
    {
        SceneManager.Builders.AddRange(Scenes.All);
        SceneManager.LoadScene(args.Length > 0 ? int.Parse(args[0]) : 0);
        Show();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 3 && words[0] == "click")
            {
                // A line 'click <object> <method>' calls the public method of that name on each
                // script of the first active object so named, without running a frame.
                foreach (var script in GameObject.Find(words[1]).GetComponents<MonoBehaviour>())
                    script.GetType().GetMethod(words[2])?.Invoke(script, null);
            }
            else if (words.Length == 5 && words[0] == "move")
            {
                var at = words.Skip(2).Select(w => float.Parse(w, CultureInfo.InvariantCulture)).ToArray();
                GameObject.Find(words[1]).transform.position = new Vector3(at[0], at[1], at[2]);
            }
            else
            {
                // Any other line is an optional count followed by held buttons or axis=value
                // pairs: '3 Fire1 Horizontal=1' runs three 1/60 s frames with both held, and an
                // empty line runs one idle frame.
                var repeat = words.Length > 0 && int.TryParse(words[0], out var count) ? count : 1;
                for (var i = 0; i < repeat; i++)
                {
                    Engine.Frame(1f / 60, words.SkipWhile(w => int.TryParse(w, out _)).ToArray());
                    Show();
                }
                continue;
            }
            Show();
        }
        Application.Quit();
    }

    private static void Show()
    {
        var now = Engine.Objects.ToDictionary(o => o, Look);
        // True when nothing from the last snapshot survives, which includes the first call with an
        // empty snapshot; spawns and destructions are then not listed.
        var newScene = !seen.Keys.Any(now.ContainsKey);
        // Only the top of a removed subtree is reported; a child whose parent went too is skipped.
        foreach (var gone in seen.Keys.Where(o => !newScene && !now.ContainsKey(o) && (o.transform.parent is null || now.ContainsKey(o.transform.parent.gameObject))))
            Print(gone.name + " destroyed");
        foreach (var (o, look) in now)
        {
            if (!seen.TryGetValue(o, out var was))
            {
                if (!newScene && (o.transform.parent is null || seen.ContainsKey(o.transform.parent.gameObject)))
                    Print(o.name + " spawned");
                was = (look.shown, null, look.position, look.playing);
            }
            if (look.shown != was.shown)
                Print(o.name + (look.shown ? " shown" : " hidden"));
            if (look.text != null && look.text != was.text)
                Print(o.name + ": " + look.text);
            // Distance is measured from the previous snapshot, so only a root object that jumps
            // more than 1 unit between two Show calls is reported.
            if (o.transform.parent is null && Vector3.Distance(look.position, was.position) > 1)
                Print(o.name + " moved to " + look.position);
            if (look.playing && !was.playing)
                Print(o.name + " played");
        }
        seen = now;
    }

    private static (bool shown, string text, Vector3 position, bool playing) Look(GameObject o)
    {
        return (o.activeSelf, o.activeInHierarchy ? o.GetComponent<TMP_Text>()?.text : null, o.transform.position,
            o.GetComponent<ParticleSystem>()?.isPlaying == true || o.GetComponent<AudioSource>()?.isPlaying == true);
    }

    private static void Print(string change) => Console.WriteLine(Time.frameCount + " " + change);
}
