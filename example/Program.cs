// The start: does Unity's part for the game's scripts. It builds each scene's objects as the Inspector would
// have set them, runs the frames, and turns typed button names into the clicks that Unity's buttons would send.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays Unity's part for the game's scripts. Each scene is built in code by a method that
/// Engine.Boot keys by scene name. A builder fills the script fields the Inspector would have set.
/// Clicks are kept here, per button object, because the Button stub carries no wiring.
/// </summary>
public class Host
{
    /// <summary>
    /// One frame lasts 1/64 s. This is exact in binary, so frame lengths add up with no rounding
    /// drift: 128 frames make exactly 2 s.
    /// </summary>
    const float frame = 1f / 64;
    /// <summary>
    /// Holds only the current scene's buttons. It is emptied by NewScene at the start of every
    /// builder, since Engine drops the old scene's objects on a load.
    /// </summary>
    readonly Dictionary<GameObject, Action> clicks = new Dictionary<GameObject, Action>();

    /// <summary>True after quit or Application.Quit; PlayerPrefs are saved then.</summary>
    public bool ended { get; private set; }

    public Host()
    {
        // Boot resets the engine's static state: clock, time scale, audio pause, and the in-memory
        // PlayerPrefs, which are read again from the file. It then builds Splash at once, so every
        // new Host behaves like a fresh launch of the program.
        Engine.Boot(new Dictionary<string, Action> { ["Splash"] = Splash, ["Menu"] = Menu, ["GamePlay"] = GamePlay }, "Splash");
    }

    /// <summary>The first object of the scene with that name, active or not.</summary>
    public GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name);

    /// <summary>Runs one command (wait S, hit A B, quit, or a button's name), then one frame, and gives back what was printed.</summary>
    public string Run(string command)
    {
        // The output is captured so Run can return it. The finally block puts the console back
        // even when a command throws, for example when float.Parse gets a bad wait length.
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            Do(command.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            // Once set, ended stays true. Application.Quit reaches it through Engine.quitting,
            // after the command's frame has run.
            ended = ended || Engine.quitting || command == "quit";
            if (ended)
                PlayerPrefs.Save();
            else
                Show();
        }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    void Do(string[] words)
    {
        // An empty command returns before Engine.Frame(0), so no frame runs and Run only shows the
        // state. Main relies on this for its first printout.
        if (words.Length == 0 || words[0] == "quit") return;
        if (words[0] == "wait" && words.Length == 2)
        {
            // Rounds to whole frames: "wait 1.9" is 1.9 × 64 = 121.6, which gives 122 frames, or
            // 1.90625 s. A length of zero or below runs no frames.
            for (int i = (int)Math.Round(float.Parse(words[1]) / frame); i > 0; i--) Engine.Frame(frame);
        }
        else if (words[0] == "hit" && words.Length == 3)
        {
            // Find gives the first object with that name. With three cars each holding a
            // "tornado", a name such as car0 picks out one car.
            GameObject a = Find(words[1]), b = Find(words[2]);
            if (a == null || b == null || !a.activeInHierarchy || !b.activeInHierarchy)
                Console.WriteLine("nothing to hit here: " + string.Join(" ", words.Skip(1)));
            else
            {
                // Both sides get OnCollisionEnter, each with a Collision naming the other one, and
                // a's scripts run first.
                a.SendMessage("OnCollisionEnter", new Collision(b));
                b.SendMessage("OnCollisionEnter", new Collision(a));
            }
        }
        else
        {
            // Names repeat across panels ("home", "restart", "buy"). Only buttons that are active
            // in the hierarchy and enabled are considered, so the visible one is the one chosen.
            var button = Clickable().FirstOrDefault(b => b.name == words[0]);
            if (button == null) Console.WriteLine("no such button can be clicked now: " + words[0]);
            else clicks[button]();
        }
        // This zero-length frame after every command lets objects that were just activated get
        // Awake and Start. It also runs timers already due and performs a scene load that a click
        // asked for.
        Engine.Frame(0);
    }

    /// <summary>
    /// Level buttons are created with their Button disabled, so they are not listed or clickable
    /// until something enables them.
    /// </summary>
    IEnumerable<GameObject> Clickable() => clicks.Keys.Where(b => b.activeInHierarchy && b.GetComponent<Button>().enabled);

    void Show()
    {
        Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
        // Distinct is needed because the three car specs each hold a button named "buy".
        Console.WriteLine("buttons: " + string.Join(" ", Clickable().Select(b => b.name).Distinct()));
        var texts = Engine.objects.Where(o => o.activeInHierarchy && o.GetComponent<Text>() != null);
        Console.WriteLine("texts: " + string.Join(", ", texts.Select(o => o.name + "=" + o.GetComponent<Text>().text)));
    }

    /// <summary>
    /// Activity is stored per object. activeInHierarchy also checks the parents, so hiding a panel
    /// hides every button under it.
    /// </summary>
    GameObject Obj(string name, GameObject parent = null, bool active = true, string tag = "Untagged")
    {
        var o = new GameObject(name) { tag = tag };
        o.transform.parent = parent?.transform;
        o.SetActive(active);
        return o;
    }

    GameObject Panel(string name, bool active, Action<GameObject> click, params string[] buttons)
    {
        var panel = Obj(name, null, active);
        foreach (var b in buttons) AddButton(b, panel, click);
        return panel;
    }

    GameObject AddButton(string name, GameObject parent, Action<GameObject> click)
    {
        var b = Obj(name, parent);
        b.AddComponent<Button>();
        // The closure hands the button object itself to the shared handler. A single method such
        // as MainMenuButtonClick therefore serves a whole panel.
        clicks[b] = () => click(b);
        return b;
    }

    Text AddText(string name, GameObject parent = null, bool active = true)
    {
        return Obj(name, parent, active).AddComponent<Text>();
    }

    void NewScene()
    {
        clicks.Clear();
    }

    void Splash()
    {
        NewScene();
        Obj("splash").AddComponent<Splash>();
    }

    void Menu()
    {
        NewScene();
        var manager = Obj("MenuManager");
        manager.AddComponent<AudioSource>();
        // The fields are filled after AddComponent but before any Awake or Start runs. Engine.Load
        // calls Wake only once the builder has returned.
        var m = manager.AddComponent<MenuManager>();
        m.click = new AudioClip { name = "click" };
        m.price = new[] { 0, 300, 500 };
        m.selectedCar = 0;
        Action<GameObject> main = m.MainMenuButtonClick, car = m.CarSelection;

        m.menuPanel = Panel("menuPanel", true, main, "play", "settings", "exit", "rateus", "more", "freecash");
        m.carPanel = Panel("carPanel", true, car, "left", "right", "select");
        AddButton("carback", m.carPanel, main);
        m.notEnoughCash = AddText("notEnoughCash", m.carPanel, false);
        m.notEnoughCash.text = "not enough coins";
        m.spec = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            m.spec[i] = Obj("spec" + i, m.carPanel);
            var carLock = m.spec[i].AddComponent<carlock>();
            carLock.carNo = i;
            // The order of children matters: lock is child 0 and buy is child 1, which the tests
            // reach through GetChild.
            carLock.lockImage = Obj("lock", m.spec[i]);
            carLock.buyBtn = AddButton("buy", m.spec[i], car);
        }

        m.levelPanel = Panel("levelPanel", true, main, "modeback");
        for (int i = 0; i < 5; i++)
        {
            // The copy is needed because a C# for-loop variable is shared by all closures. Without
            // it, every level button would pass 5.
            int levNo = i;
            var button = AddButton("level" + i, m.levelPanel, _ => m.LevelSelection(levNo));
            button.GetComponent<Button>().enabled = false;
            var level = button.AddComponent<Level>();
            level.levNo = levNo;
            level.lockImage = Obj("lock", button);
        }

        m.settingPanel = Panel("settingPanel", false, main, "soundon", "musicon", "settingsclose");
        m.soundOff = AddButton("soundoff", m.settingPanel, main);
        m.musicOff = AddButton("musicoff", m.settingPanel, main);
        m.exitPanel = Panel("exitPanel", false, main, "exityes", "exitno");
        m.loadingPanel = Obj("loadingPanel", null, false);
        m.totalEarningText = AddText("totalEarningText");
        m.carsObject = Obj("carsObject");
        m.cars = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            m.cars[i] = Obj("car" + i, m.carsObject);
            m.cars[i].AddComponent<CarRotate>();
        }
        var background = Obj("background");
        background.AddComponent<Renderer>();
        background.AddComponent<StarMovement>().speed = 0.1f;
    }

    void GamePlay()
    {
        NewScene();
        var g = Obj("gameManager").AddComponent<gameManagerScript>();
        g.time = 60;
        Action<GameObject> click = g.GamePlay;
        g.scoreText = AddText("score");
        g.timeText = AddText("time");
        g.levelTextPanel = Panel("levelTextPanel", false, click, "ok");
        AddButton("pause", null, click);
        g.pausePanel = Panel("pausePanel", false, click, "resume", "home", "restart");
        g.completePanel = Panel("completePanel", false, click, "home", "restart", "next");
        g.scoreTextForComplete = AddText("scoreForComplete", g.completePanel);
        g.earningTextForComplete = AddText("earningForComplete", g.completePanel);
        g.loadingPanel = Obj("loadingPanel", null, false);

        var particle = Obj("particle", null, false);
        g.player = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // Each of the three Player-tagged cars gets its tornado as child 0 and its "collected"
            // text as child 1. All of them share the one inactive particle object.
            var car = g.player[i] = Obj("car" + i, null, true, "Player");
            Obj("tornado", car).AddComponent<tornadorotate>();
            var c = car.AddComponent<collection>();
            c.scoreText = AddText("collected", car);
            c.gameManageer = g;
            c.partical = particle;
            c.audioS = car.AddComponent<AudioSource>();
            c.collectionClip = new AudioClip { name = "collect" };
        }
        g.AI = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            g.AI[i] = Obj("AI" + i, null, true, "AI");
            g.AI[i].AddComponent<AIcollection>();
            // "load" is child 0 of each AI car. The tests expect collected boxes to be placed
            // under it.
            Obj("load", g.AI[i]);
        }
        for (int i = 1; i <= 5; i++) Obj("box" + i).AddComponent<BoxCollider>();
        // Only the street carries the "Street" tag; the five boxes stay untagged.
        Obj("street", null, true, "Street").AddComponent<BoxCollider>();
    }
}

public static class Program
{
    public static void Main()
    {
        var host = new Host();
        // Prints the Splash scene's state before any frame runs.
        Console.Write(host.Run(""));
        string line;
        while (!host.ended && (line = Console.ReadLine()) != null)
            Console.Write(host.Run(line.Trim()));
        // When input ends (ReadLine returns null) without a quit, a quit still runs so that
        // PlayerPrefs are saved.
        if (!host.ended) host.Run("quit");
    }
}
