// Does the Unity engine's part for GameController: sets the main menu's choices, builds a plain scene,
// runs its frames, and turns typed commands into the button presses and triggers a scene would send.
// Usage: Example [mode] [carNumber] [level], then one command a line (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public static class Example
{
    /// <summary>
    /// GameLevel is the index that Start passes to Engine.Load, and it is the only level BuildScene
    /// fills. Main stops reading commands once a command makes any other level load.
    /// </summary>
    public const int GameLevel = 1;
    /// <summary>
    /// The GameController that BuildScene made for the current scene. Each load replaces it, so
    /// callers must read it again after a restart.
    /// </summary>
    public static GameController Game;

    /// <summary>
    /// Gives the length of each public array field of GameController that BuildScene fills. A
    /// public array field whose name is missing here makes BuildScene throw KeyNotFoundException.
    /// </summary>
    private static readonly Dictionary<string, int> ArrayLengths = new Dictionary<string, int>
    {
        { "cars", 3 }, { "driftCars", 3 }, { "arabaUretmeNoktasi", 8 }, { "levelAc", 25 }, { "yildiz", 3 },
        { "parkingYesil", 3 }
    };

    /// <summary>
    /// BuildScene switches these off after the fields are filled. Names are matched up to any '[',
    /// so "levelAc" also covers every item from "levelAc[0]" to "levelAc[24]".
    /// </summary>
    private static readonly string[] Hidden =
        { "pauseMenu", "gameOverMenu", "careerMenu", "parkFinishMenu", "sirenMenu", "levelAc", "parkingYesil" };

    /// <summary>
    /// Screen reads each of these saved ints on every call, so Changes prints any save made to
    /// them.
    /// </summary>
    private static readonly string[] SavedInts =
        { "CareerAc", "ParkingAc", "OynamaSekli", "Ses", "Effect", "Abs", "Asr", "ReklamKapat" };

    /// <summary>
    /// This is the last snapshot from Screen, keyed by object name or setting. Objects that share a
    /// name overwrite one another in it.
    /// </summary>
    private static Dictionary<string, string> shown = new Dictionary<string, string>();

    public static void Main(string[] args)
    {
        Start(args);
        Console.Write(Changes());
        string line;
        // Reading stops at the end of input or once a command leaves another level loaded, such as
        // the main menu.
        while (Application.loadedLevel == GameLevel && (line = Console.ReadLine()) != null)
        {
            Do(line);
            Console.Write(Changes());
        }
    }

    public static void Start(params string[] args)
    {
        // With the invariant culture, "0.5" parses and numbers print with a dot whatever the
        // machine's settings are.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Missing arguments leave the mode null and both numbers 0. A single level argument sets
        // both the career level and the parking level.
        MenuController.modeSec = args.Length > 0 ? args[0] : null;
        MenuController.carNumber = args.Length > 1 ? int.Parse(args[1]) : 0;
        MenuController.careerLevel = MenuController.parkingLevel = args.Length > 2 ? int.Parse(args[2]) : 0;
        // Build has to be set before Load, because Load calls it to create the objects before any
        // Awake or Start runs.
        Engine.Build = BuildScene;
        Engine.Load(GameLevel);
    }

    // A button press or trigger is handled in a frame of its own; "wait S" runs S seconds of frames.
    public static void Do(string command)
    {
        // RemoveEmptyEntries lets extra spaces through. A blank line gives no words and does
        // nothing, not even a frame.
        var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // DeclaredOnly limits commands to public instance methods that GameController declares
        // itself, so inherited ones such as StartCoroutine cannot be called.
        const BindingFlags buttons = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
        try
        {
            if (words.Length == 0)
            {
                return;
            }
            else if (words[0] == "wait")
            {
                // Frames run at 50 a second, 0.02 s each, so "wait 2.4" runs 120 frames. The
                // return below skips the extra frame that other commands get.
                var frames = (int)Math.Round(float.Parse(words[1]) * 50);
                for (var frame = 0; frame < frames; frame++)
                {
                    Engine.Frame(0.02f);
                }
                return;
            }
            else if (words[0] == "slide")
            {
                // The car is the first active object tagged Player. "slide 4" on an unturned car
                // sets its velocity to (4, 0, 0).
                var car = GameObject.FindGameObjectWithTag("Player").transform;
                car.GetComponent<Rigidbody>().velocity = car.right * float.Parse(words[1]);
            }
            else if (words[0] == "wheels")
            {
                // "wheels 3" marks wheels 0 to 2 as inside and wheel 3 as outside. A count of 4 or
                // more marks all four, and 0 or less marks none.
                var inside = int.Parse(words[1]);
                for (var wheel = 0; wheel < 4; wheel++)
                {
                    GameController.hepsineGirdi[wheel] = wheel < inside ? 1 : 0;
                }
            }
            else if (typeof(GameController).GetMethod(words[0], buttons) is MethodInfo method)
            {
                // A wrong number of arguments raises TargetParameterCountException and a word that
                // is not a number raises FormatException; the catch below handles both.
                method.Invoke(Game, words.Skip(1).Select(w => (object)int.Parse(w)).ToArray());
            }
            else
            {
                // Unknown commands and failed commands return before the frame below, so they use
                // no game time.
                Console.WriteLine("unknown command: " + command);
                return;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException ||
                                  e is TargetParameterCountException)
        {
            // IndexOutOfRangeException comes from "wait", "slide" or "wheels" typed without a
            // number.
            Console.WriteLine("cannot do: " + command);
            return;
        }
        // Every handled command except wait gets one 0.02 s frame of its own. Update and
        // coroutines therefore see its effect before the next command runs.
        Engine.Frame(0.02f);
    }

    private static void BuildScene(int level)
    {
        // Any other level, such as the main menu's, leaves the scene empty, and Main then stops
        // reading.
        if (level != GameLevel)
        {
            Console.WriteLine("level " + level + ": the main menu was asked for (not part of this project)");
            return;
        }
        Console.WriteLine("level " + level + " loaded");
        var host = new GameObject("GameController");
        host.AddComponent<AudioSource>();
        Game = host.AddComponent<GameController>();
        // Every public instance field that GameController declares gets a fresh object. Array
        // fields are sized from ArrayLengths, with items named like "cars[1]". Other class fields
        // get one object named after the field. Value-type fields such as colours are skipped here
        // and set below.
        foreach (var field in typeof(GameController).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
        {
            var type = field.FieldType;
            if (type.IsArray)
            {
                var items = Array.CreateInstance(type.GetElementType(), ArrayLengths[field.Name]);
                for (var i = 0; i < items.Length; i++)
                {
                    items.SetValue(Make(type.GetElementType(), field.Name + "[" + i + "]"), i);
                }
                field.SetValue(Game, items);
            }
            else if (type.IsClass)
            {
                field.SetValue(Game, Make(type, field.Name));
            }
        }
        // The car templates get the Player tag plus the components a driving car needs, and are
        // then taken out of Scene. After that, only an instantiated copy (named like
        // "cars[2](Clone)") can be found by tag or receive frames.
        foreach (var car in Game.cars.Concat(Game.driftCars))
        {
            car.gameObject.tag = "Player";
            car.gameObject.AddComponent<CarControl>();
            car.gameObject.AddComponent<Rigidbody>();
            Engine.Scene.Remove(car.gameObject);
        }
        // Each spawn point gets its own position and heading. For example, point 2 stands at (210,
        // 0, 100) and is turned 90 degrees.
        for (var i = 0; i < Game.arabaUretmeNoktasi.Length; i++)
        {
            Game.arabaUretmeNoktasi[i].position = new Vector3(100 * i + 10, 0, 50 * i);
            Game.arabaUretmeNoktasi[i].rotation = Quaternion.Euler(0, 45 * i, 0);
        }
        foreach (var g in Engine.Scene.Where(g => Hidden.Contains(g.name.Split('[')[0])))
        {
            g.SetActive(false);
        }
        // Colours are structs, which the loop above skips, so they are set here.
        Game.driftScoreText.enabled = false;
        Game.selectColor = new Color(0, 1, 0);
        Game.nonSelectColor = new Color(0.5f, 0.5f, 0.5f);
        Game.careerRedColor = Color.red;
        // These objects are not held by any field, and only their positions are set.
        new GameObject("CareerBaslangic").transform.position = new Vector3(0, 0, -50);
        new GameObject("CareerFinishNokta").transform.position = new Vector3(300, 0, 400);
        new GameObject("UretmeNoktasi").transform.position = new Vector3(20, 0, 30);
        new GameObject("YolGosterici");
        new GameObject("Sound").AddComponent<AudioSource>();
        new GameObject("TrafficCarsContainer");
        // The snapshot is taken before Awake and Start run, so the first Changes call prints
        // exactly what they altered.
        shown = Screen();
    }

    /// <summary>
    /// GameObject, AudioClip and Transform values are made directly. Any other type becomes a
    /// component on a new object with that name; a Text field, for instance, gets an object named
    /// after the field.
    /// </summary>
    private static object Make(Type type, string name)
    {
        if (type == typeof(GameObject))
        {
            return new GameObject(name);
        }
        if (type == typeof(AudioClip))
        {
            return new AudioClip { name = name };
        }
        if (type == typeof(Transform))
        {
            return new GameObject(name).transform;
        }
        return new GameObject(name).AddComponent(type);
    }

    // What is on screen and saved: each object shown or hidden, where it stands and faces, its text and image.
    private static Dictionary<string, string> Screen()
    {
        var now = new Dictionary<string, string>();
        foreach (var g in Engine.Scene)
        {
            var state = g.activeSelf ? "shown" : "hidden";
            var t = g.transform;
            // Facing is the rotated forward axis. Position and facing are printed only when they
            // differ from the origin and (0, 0, 1), so an untouched object shows just "shown" or
            // "hidden".
            var facing = t.rotation * new Vector3(0, 0, 1);
            if (!t.position.Equals(default(Vector3)) || !facing.Equals(new Vector3(0, 0, 1)))
            {
                state += " at " + t.position + " facing " + facing;
            }
            var text = g.GetComponent<Text>();
            if (text != null)
            {
                state += ", text \"" + text.text + "\" " + text.color + (text.enabled ? "" : " (off)");
            }
            var image = g.GetComponent<Image>();
            if (image != null)
            {
                state += ", image " + (image.enabled ? "on " : "off ") + image.color;
            }
            now[g.name] = state;
        }
        now["AudioListener.volume"] = AudioListener.volume.ToString();
        now["Time.timeScale"] = Time.timeScale.ToString();
        // Saved values are read through ObscuredPrefs on every call, so saves show up as changes.
        // The star keys follow the level chosen at start, for example CareerYildiz7 for level 7.
        now["saved ToplamPara"] = ObscuredPrefs.GetFloat("ToplamPara").ToString();
        var levelKeys = new[]
            { "CareerYildiz" + MenuController.careerLevel, "ParkingYildiz" + MenuController.parkingLevel };
        foreach (var key in SavedInts.Concat(levelKeys))
        {
            now["saved " + key] = ObscuredPrefs.GetInt(key).ToString();
        }
        return now;
    }

    // What changed since the last call, a line a thing.
    public static string Changes()
    {
        var now = Screen();
        // A key is printed when it is new or its text differs from the last snapshot. Keys that
        // have disappeared, such as objects of an unloaded scene, print nothing.
        var lines = string.Concat(now.Where(p => shown.GetValueOrDefault(p.Key) != p.Value)
            .Select(p => p.Key + ": " + p.Value + "\n"));
        shown = now;
        return lines;
    }
}
