/*
 * Builds the three scenes in code, numbered 0 Menu, 1 World and 2 Pony by their order in All,
 * which is how the runner loads them. Each builder creates objects with Make, adds colliders,
 * labels and scripts, then fills the scripts' serialized fields through Engine.Set by field path.
 * Actor bundles an actor object with a trigger box and English and Russian speeches parsed by
 * Speeches. Templates passed through Engine.Prefab leave the live scene and appear only as copies.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public static class Scenes
{
    public static readonly Action[] All = { Menu, World, Pony };

    public static void Menu()
    {
        var menu = new GameObject("Menu").AddComponent<Menu>();
        Text(Make("En", 0, 0, 0, menu.transform), "English");
        Text(Make("Ru", 0, 0, 0, menu.transform), "Русский");
    }

    public static void World()
    {
        // Language is read once while building, so the end-screen labels below keep the language
        // chosen before this scene loaded; a key never set reads 0, English.
        var ru = PlayerPrefs.GetInt("Language") == 1;
        Box(Make("Ground", 0, -0.5f, 0), 200, 1, 200, false);
        var canvas = Make("Canvas", 0, 0, 0).transform;
        // Canvas children are found by name at run time (Speech looks up Canvas, then SpeechBox),
        // so these names must stay as they are.
        Text(Make("InteractBox", 0, 0, 0, canvas), "").gameObject.SetActive(false);
        var speechBox = Make("SpeechBox", 0, 0, 0, canvas);
        speechBox.AddComponent<Image>();
        // The label sits on SpeechBox itself; Speech reaches it with GetComponentInChildren, which
        // finds it only after the box is activated.
        Text(speechBox, "");
        speechBox.SetActive(false);
        var cover = Make("Cover", 0, 0, 0, canvas);
        cover.AddComponent<Image>().color = new Color(0, 0, 0);
        cover.AddComponent<Menu>();

        var twi = Actor<Twi>("Twi", 0, 8, new Color(0.7f, 0.5f, 1),
            new[] { "FirstMeet=Hi, I am Twi.|Start:My gramophone is lost!|Told:Help me find it.", "Second=Wait, my book!", "Thx=Thank you!|Go:Follow me!",
                "Gramophone=Here it is.|But it is silent.", "Token=Take this token.|GiveToken:Show it to the Mage.", "BuckAbility=Your hat can do more.",
                "Disc=A disc!", "Adjust=Now tune it.", "End=The music is back!|End:Thank you!" },
            new[] { "FirstMeet=Привет, я Твай.|Start:Пропал мой граммофон!|Told:Помоги найти его.", "Second=Ой, моя книга!", "Thx=Спасибо!|Go:За мной!",
                "Gramophone=Вот он.|Но он молчит.", "Token=Возьми жетон.|GiveToken:Покажи его Магу.", "BuckAbility=Шляпа умеет больше.",
                "Disc=Пластинка!", "Adjust=Теперь настрой.", "End=Музыка вернулась!|End:Спасибо!" });
        // Same spot as Goal below; this trigger becomes the second entry of TwiQuest's trigger
        // table, the first being a trigger on Twi herself.
        var twiTrigger = Box(Make("TwiTrigger", 0, 1, 20), 2, 2, 2, true).gameObject.AddComponent<TriggerCheck>();
        twi.gameObject.AddComponent<NavMeshAgent>().enabled = false;
        twi.gameObject.AddComponent<Animator>();
        twi.gameObject.AddComponent<SpriteRenderer>();
        // Set creates missing objects along each path and grows arrays and lists to the index, so
        // 'TriggersDict.items[1].Value' works on an empty field; the Token template leaves the
        // live objects.
        Engine.Set(twi.gameObject.AddComponent<TwiQuest>(), "Book", Make("Book", 1, 1, 9), "Token", Engine.Prefab(Make("Token", 0, 1, 0)),
            "TriggersDict.items[0].Value", twi.gameObject.AddComponent<TriggerCheck>(), "TriggersDict.items[1].Value", twiTrigger);
        Engine.Set(twi, "Goal", Make("Goal", 0, 1, 20).transform,
            "FirstPinkie", Make("FirstPinkie", 0, 2, 8, twi.transform).AddComponent<ParticleSystem>(), "EndPinkie", Make("EndPinkie", 0, 2, 8, twi.transform).AddComponent<ParticleSystem>(),
            "End", Text(Make("End", 0, 0, 0, canvas), ru ? "Конец" : "The End").gameObject, "Tnx", Text(Make("Tnx", 0, 0, 0, canvas), ru ? "Спасибо за игру!" : "Thanks for playing!").gameObject,
            "Quit", Text(Make("Quit", 0, 0, 0, canvas), ru ? "Выход" : "Quit").gameObject);
        foreach (var screen in new[] { "End", "Tnx", "Quit" })
            canvas.Find(screen).gameObject.SetActive(false);

        var celestia = Actor<CelectiaMia>("CelestiaMia", -8, 8, new Color(1, 0.9f, 0.5f),
            new[] { "Hi=Hello, little pony.|FetchTwi:I will call Twi." }, new[] { "Hi=Здравствуй, пони.|FetchTwi:Я позову Твай." });
        var title = Text(Make("Title", -8, 3, 8, celestia.transform), "Celestia Mia");
        title.color = Color.red;
        Engine.Set(celestia, "text", title);
        var mage = Actor<Mage>("MageActor", 8, 8, new Color(0.4f, 0.6f, 1),
            new[] { "Sleep=Zzz...", "Awake=Who woke me?|Navigate:Guide my picture.", "Navigate=Use Left and Up.", "Help=Help me out!" },
            new[] { "Sleep=Хр-р...", "Awake=Кто меня разбудил?|Navigate:Проведи мой портрет.", "Navigate=Жми Left и Up.", "Help=Помоги мне!" });

        var pad = Make("ControlPad", 8, 0, -8);
        foreach (var button in new[] { "Left", "Up" })
            Box(Make(button, button == "Left" ? 6 : 10, 0.5f, -8, pad.transform), 1, 1, 1, true).gameObject.AddComponent<MageControllButton>();
        var ice = Actor<MageIce>("IceBlock", 8, -14, new Color(0.6f, 0.9f, 1),
            new[] { "NotExpected=I am free!", "GoToPit=Push me into the pit.", "InPit=Nice and cold.", "End=Reward:A gift for you." },
            new[] { "NotExpected=Я свободен!", "GoToPit=Столкни меня в яму.", "InPit=Как холодно.", "End=Reward:Тебе подарок." });
        // The disc is wired before the ice block becomes a template, because copies take the
        // template's serialized field values.
        Engine.Set(ice, "Disc", Engine.Prefab(Make("Disc", 0, 0, 0)));
        // Making the ice block a template removes it and its speech holders from the scene; it
        // only reappears when instantiated.
        var maze = Engine.Set(pad.AddComponent<MageControlPad>(), "Mage", new Material { name = "Mage" }, "Void", new Material { name = "Void" }, "IceBlock", Engine.Prefab(ice.gameObject));
        for (var i = 0; i < 4; i++)
        {
            // Walls and teleports step 3 units apart in z: i from 0 to 3 gives -4, -7, -10 and
            // -13, and only Teleport1 starts active.
            var wall = Make("Wall" + (i + 1), 14, 2, -4 - 3 * i);
            wall.AddComponent<MeshRenderer>();
            var teleport = Make("Teleport" + (i + 1), 16, 1, -4 - 3 * i);
            teleport.SetActive(i == 0);
            Engine.Set(maze, $"Walls[{i}]", wall, $"Teleports[{i}]", teleport);
        }
        var pit = Make("ThePit", 0, -1, -14);
        pit.tag = "Pit";
        Box(pit, 4, 2, 4, false);
        var fall = Make("Fall", 0, -20, 0);
        Box(fall, 200, 10, 200, true).gameObject.AddComponent<FaliingPrevent>();
        Make("ReturnPoint", 0, 1, 0, fall.transform);

        var player = Make("Player", 0, 1, 0);
        player.tag = "Player";
        // PlayerCtrl is added before UseHat yet still finds it, because Start runs on a later
        // frame after the whole scene exists.
        Box(player, 1, 2, 1, false).gameObject.AddComponent<PlayerCtrl>();
        Make("HatPosition", 0, 1.8f, 0, player.transform);
        var cloudBurst = Make("CloudBurst", 0, -5, 0);
        cloudBurst.AddComponent<ParticleSystem>();
        cloudBurst.AddComponent<AudioSource>();
        // Ability slots 0 to 4 are Arrow, CloudBurst, the control pad, PitchPad and a
        // ParaspriteFly template; transform slots 0 to 2 are Twi, the mage and the pit.
        Engine.Set(player.AddComponent<UseHat>(), "HatAbilitiesDict.items[0].Value", Make("Arrow", 0, -5, 0), "HatAbilitiesDict.items[1].Value", cloudBurst,
            "HatAbilitiesDict.items[2].Value", pad, "HatAbilitiesDict.items[3].Value", Make("PitchPad", 0, -5, 0), "HatAbilitiesDict.items[4].Value", Engine.Prefab(Make("ParaspriteFly", 0, 0, 0)),
            "TransformDict.items[0].Value", twi.transform, "TransformDict.items[1].Value", mage.transform, "TransformDict.items[2].Value", pit.transform);
        Engine.Set(Make("Camera", 0, 8, -8).AddComponent<FollowObject>(), "FollowTo", player.transform, "keepOffset", true);
    }

    public static void Pony()
    {
        Box(Make("Ground", 0, -0.5f, 0), 200, 1, 200, false);
        var pony = Make("Pony", 0, 1, 0);
        pony.AddComponent<Rigidbody>();
        Engine.Set(pony.AddComponent<LegManagerTest>(), "FrontPoint", Make("FrontPoint", 0, 1, 0.5f, pony.transform).transform,
            "BackPoint", Make("BackPoint", 0, 1, -0.5f, pony.transform).transform, "ForwardPoint", Make("ForwardPoint", 0, 1, 0, pony.transform).transform);
        var cube = Make("Cube", 3, 0.5f, 0);
        Engine.Set(cube.AddComponent<MeshHideable>(), "meshRenderer", cube.AddComponent<MeshRenderer>());
    }

    /// <summary>
    /// The parent is set before the position, and the position setter works in world space, so x,
    /// y, z are world coordinates whatever the parent: FirstPinkie lands at (0, 2, 8) under Twi.
    /// </summary>
    private static GameObject Make(string name, float x, float y, float z, Transform parent = null)
    {
        var gameObject = new GameObject(name);
        gameObject.transform.parent = parent;
        gameObject.transform.position = new Vector3(x, y, z);
        return gameObject;
    }

    private static Collider Box(GameObject gameObject, float x, float y, float z, bool isTrigger)
    {
        var collider = gameObject.AddComponent<Collider>();
        collider.size = new Vector3(x, y, z);
        collider.isTrigger = isTrigger;
        return collider;
    }

    private static TMP_Text Text(GameObject gameObject, string text)
    {
        var label = gameObject.AddComponent<TMP_Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// Every actor stands at height 1 inside a 3 by 2 by 3 trigger box, with SpeechesEN and
    /// SpeechesRU children; Speech finds its actor two parents up, so that nesting must be kept.
    /// </summary>
    private static T Actor<T>(string name, float x, float z, Color color, string[] en, string[] ru) where T : Actor
    {
        var actor = Make(name, x, 1, z);
        Box(actor, 3, 2, 3, true);
        Speeches(Make("SpeechesEN", x, 1, z, actor.transform), en);
        Speeches(Make("SpeechesRU", x, 1, z, actor.transform), ru);
        return Engine.Set(actor.AddComponent<T>(), "BoxColor", color);
    }

    private static void Speeches(GameObject holder, string[] speeches)
    {
        foreach (var speech in speeches)
        {
            // Each entry is 'Name=line|line'; the name becomes the Speech object's name, which
            // Speech reports to the actor when the talk ends.
            var parts = speech.Split('=');
            var talk = Make(parts[0], 0, 0, 0, holder.transform).AddComponent<Speech>();
            var lines = parts[1].Split('|');
            for (var i = 0; i < lines.Length; i++)
            {
                // A line is 'Action:Text' or plain text: 'Start:My gramophone is lost!' gives
                // action Start and that text, and without a colon the action is null.
                var line = lines[i].Split(':');
                Engine.Set(talk, $"lines[{i}].Text", line[^1], $"lines[{i}].Action", line.Length > 1 ? line[0] : null);
            }
        }
    }
}
