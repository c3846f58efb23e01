// The console start. It plays the editor's and the device's part: it builds a scene's objects in
// code as the scene would hold them, runs the stand-in engine's frames and passes on taps, clicks
// and the app's pause and resume. Commands come one a line on standard input (see README.md).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    public static void Main()
    {
        // Reads until standard input ends, when ReadLine gives null; because Do catches its own
        // exceptions, one bad line does not stop the loop.
        for (string line; (line = Console.ReadLine()) != null;) Do(line);
    }

    public static void Do(string line)
    {
        // Appending an empty word makes w[0] exist even for a blank line, which splits into no
        // words and so hits case "". It also lets a command missing its last argument read ""
        // instead of failing on the index; for example "load" alone calls Load("").
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Append("").ToArray();
        try
        {
            switch (w[0])
            {
                case "": break;
                case "load": Load(w[1]); break;
                // Counting the appended word, w.Length > 6 means both scales were typed. "put
                // TrapPin 3 0 2 1" gives seven words and scales 2 and 1, while "put TrapPin 3 0",
                // or a lone scale, gives 1 and 1.
                case "put": Put(w[1], Number(w[2]), Number(w[3]), w.Length > 6 ? int.Parse(w[4]) : 1, w.Length > 6 ? int.Parse(w[5]) : 1); break;
                // A count of zero or less runs no frame; a count that is not a number throws and
                // is reported below.
                case "frames": for (int i = int.Parse(w[1]); i > 0; i--) Engine.Frame(); break;
                case "tap": Engine.Tap(); break;
                case "click": EventSystem.Click(Named(w[1])); break;
                case "pref": PlayerPrefs.SetFloat(w[1], Number(w[2])); break;
                // Only objects active in the hierarchy receive the message, as Engine.Broadcast
                // filters them; GameManager answers true by scheduling its notification and false
                // by cancelling it.
                case "suspend": Engine.Broadcast("OnApplicationPause", true); break;
                case "resume": Engine.Broadcast("OnApplicationPause", false); break;
                case "show": Console.WriteLine(Show(Named(w[1]))); break;
                default: Console.WriteLine("commands: load, put, frames, tap, click, pref, suspend, resume, show"); break;
            }
        }
        catch (Exception e)
        {
            // Parse errors, missing words and unknown names (a null from Named) all end here as
            // one printed line; exceptions thrown inside script methods are caught and printed by
            // Engine.Send instead.
            Console.WriteLine($"cannot do '{line}': {e.Message}");
        }
    }

    /// <summary>
    /// The invariant culture makes "1.5" parse the same whatever the machine's locale.
    /// </summary>
    private static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>
    /// Searches every object, inactive ones too, unlike GameObject.Find, and takes the first one
    /// made with that name; gives null when none matches.
    /// </summary>
    private static GameObject Named(string name) => Engine.All.FirstOrDefault(o => o.name == name);

    /// <summary>
    /// The parent is set before the position, so x and y are world coordinates, which
    /// Transform.position turns into an offset from the parent.
    /// </summary>
    private static GameObject Make(string name, GameObject parent, float x = 0, float y = 0)
    {
        var o = new GameObject(name);
        o.transform.parent = parent?.transform;
        o.transform.position = new Vector3(x, y);
        return o;
    }

    /// <summary>
    /// AddComponent&lt;RectTransform&gt; replaces the object's Transform, and the parent is set on
    /// the new one. The world position stays at the origin, so under a parent that is not at the
    /// origin the local position becomes minus the parent's.
    /// </summary>
    private static GameObject UI(string name, GameObject parent)
    {
        var o = new GameObject(name);
        o.AddComponent<RectTransform>().parent = parent?.transform;
        return o;
    }

    /// <summary>The first scene loaded also makes the managers, which then persist.</summary>
    private static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        // Managers are made only while Singleton<GameManager>.Instance is null, so later loads do
        // not add a second set.
        if (Singleton<GameManager>.Instance == null)
        {
            Make("GameManager", null).AddComponent<GameManager>();
            Make("AdMobManager", null).AddComponent<AdMobManager>();
            // There is a single clip, so PlayBGM works only with index 0; any other index throws.
            Make("AudioManager", null).AddComponent<AudioManager>().BGM = new[] { new AudioClip { name = "BGM0" } };
        }
        if (scene == "Title")
        {
            var start = Make("StartController", null).AddComponent<StartController>();
            start.BtnAudio = UI("BtnAudio", null);
            start.BtnAudio.AddComponent<Image>();
            start.BtnAudio.AddComponent<Button>();
            start.AudioSprite = new[] { new Sprite { name = "AudioOn" }, new Sprite { name = "AudioOff" } };
        }
        // Scenes whose names do not start with "Stage" get nothing more.
        if (!scene.StartsWith("Stage"))
        {
            return;
        }
        var camera = Make("MainCamera", null);
        camera.tag = "MainCamera";
        // With orthographicSize 10, Engine.Draw counts a sprite as in view when it is within 10
        // units up or down of the camera and 10 × 1920 / 1080 ≈ 17.8 units across.
        camera.AddComponent<Camera>().orthographicSize = 10;
        camera.transform.position = new Vector3(0, 0, -10);
        var main = UI("MainCanvas", null);
        main.AddComponent<Canvas>();
        var bgCanvas = UI("BgCanvas", null);
        for (int i = 0; i < 2; i++)
        {
            var bg = UI("Bg" + (i + 1), bgCanvas);
            bg.tag = "Bg";
            // Bg1 sits at local x 0 and Bg2 at 3000.
            bg.AddComponent<Image>().transform.localPosition = new Vector3(3000 * i, 0);
        }
        bgCanvas.AddComponent<Canvas>();
        UI("StageSlider", main).AddComponent<Slider>();
        UI("RateTxt", main).AddComponent<Text>();
        UI("BtnPause", main).AddComponent<Button>();
        var over = UI("GameOverPanel", main);
        UI("StageRateTxt", over).AddComponent<Text>();
        UI("BtnGameOverBack", over).AddComponent<Button>();
        UI("BtnRetry", over).AddComponent<Button>();
        var clear = UI("GameClearPanel", main);
        UI("StageNumTxt", clear).AddComponent<Text>();
        var stars = UI("ClearStar", clear);
        for (int i = 1; i <= 10; i++)
        {
            UI("Star" + i, stars);
        }
        // These are hidden only after their children exist. A hidden parent makes its children
        // inactive in the hierarchy too, so the contents of GameOverPanel and GameClearPanel are
        // hidden, yet Named still finds them.
        foreach (var hidden in new[] { UI("PauseBg", main), UI("HowToPlayPanel", main), over, UI("RectangleADPanel", over), clear, UI("GameSkipPanel", main) })
        {
            hidden.SetActive(false);
        }
        var player = Make("Player", null, -8, 0);
        player.tag = "Player";
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<BoxCollider2D>();
        player.AddComponent<PlayerScript>();
        var flag = Make("ClearFlag", null, 40, 0);
        flag.tag = "Clear";
        var pole = flag.AddComponent<BoxCollider2D>();
        pole.isTrigger = true;
        // The 1 by 40 trigger is centred on the flag and spans 20 units above and below it, so the
        // player reaches it at almost any height. Its "Clear" tag makes PlayerScript call
        // Stop("GameClear").
        pole.size = new Vector2(1, 40);
        var bestFlag = Make("BestFlag", null);
        // The template is inactive, so neither it nor its sprite takes part in frames; copies made
        // from it by Instantiate start active.
        bestFlag.AddComponent<SpriteRenderer>().gameObject.SetActive(false);
        Make("StageController", null).AddComponent<StageControllerScript>().BestFlagPrefab = bestFlag;
    }

    /// <summary>A level piece as its prefab holds it; ScaleX and ScaleY are set as the inspector does.</summary>
    private static void Put(string piece, float x, float y, int scaleX, int scaleY)
    {
        // The flag is only moved, never made here, so a Stage scene must be loaded first;
        // otherwise Named gives null and the error is printed.
        if (piece == "ClearFlag")
        {
            Named(piece).transform.position = new Vector3(x, y);
            return;
        }
        var o = Make(piece, null);
        o.AddComponent<SpriteRenderer>();
        // LandGrass and LandSoil are made at the origin with the piece, so they follow it when its
        // position is set last.
        if (piece == "LandEarth")
        {
            Make("LandGrass", o).AddComponent<SpriteRenderer>();
            Make("LandSoil", o).AddComponent<SpriteRenderer>();
        }
        if (piece == "TrapPin")
        {
            o.AddComponent<PolygonCollider2D>().isTrigger = true;
        }
        else
        {
            // Pieces named Trap… get a trigger box, and all others a solid 1 by 1 box that a
            // falling body can land on; TrapPin gets a trigger polygon instead.
            o.AddComponent<BoxCollider2D>().isTrigger = piece.StartsWith("Trap");
        }
        if (piece.StartsWith("Trap") || piece == "MoveTubePrefab")
        {
            // Three sprites are named after the piece, e.g. TrapPin0, TrapPin1 and TrapPin2.
            o.AddComponent<TrapScript>().ObjSprite = Enumerable.Range(0, 3).Select(i => new Sprite { name = piece + i }).ToArray();
        }
        var status = o.AddComponent<SetPrefabStatus>();
        var flags = BindingFlags.Instance | BindingFlags.NonPublic;
        // ScaleX and ScaleY are non-public instance fields, so they are written by reflection; if
        // a field is missing, GetField gives null and the call throws.
        typeof(SetPrefabStatus).GetField("ScaleX", flags).SetValue(status, scaleX);
        typeof(SetPrefabStatus).GetField("ScaleY", flags).SetValue(status, scaleY);
        // OnValidate runs on every script of the piece after the scales are written and before the
        // position is set.
        o.SendMessage("OnValidate");
        o.transform.position = new Vector3(x, y);
    }

    private static string Show(GameObject o)
    {
        // Skips any part whose value is null, so a missing component leaves its label out; for
        // example, no Text means no ", text" part.
        string Part(string label, object value) => value == null ? "" : $", {label} {value}";
        var button = o.GetComponent<Button>();
        // The sprite comes from the Image first, and from a SpriteRenderer when there is no Image
        // or its sprite is null.
        return $"{o.name}: active {o.activeInHierarchy}, position {o.transform.position}"
            + Part("text", o.GetComponent<Text>()?.text)
            + Part("sprite", (o.GetComponent<Image>()?.sprite ?? o.GetComponent<SpriteRenderer>()?.sprite)?.name)
            + Part("slider", o.GetComponent<Slider>()?.value)
            + Part("button enabled", button?.enabled) + Part("interactable", button?.interactable)
            + Part("colour", o.GetComponent<Camera>()?.backgroundColor)
            + Part("volume", o.GetComponent<AudioSource>()?.volume);
    }
}
