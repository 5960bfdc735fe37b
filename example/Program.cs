// The host: does what Unity and the game's scene would do. It builds the scene's objects and the
// prefabs in code, wires them as the Inspector would, runs the frames, takes the player's input as
// typed commands and prints what the screen would show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Length in seconds of every simulated frame. Run turns a command's seconds into a count of
    /// these frames, so one second is 50 frames.
    /// </summary>
    const float FRAME = 0.02f;
    /// <summary>
    /// These commands stand for taps on the screen and are refused while the graphic raycaster is
    /// disabled. Tilt, wait, contextmenu and quit are not in the list, so they pass even then.
    /// </summary>
    static readonly string[] BUTTONS = { "level", "tutorial", "revive", "menu", "open", "music", "screen", "link" };
    static MyVariables variables;
    static Game game;
    static Audio audio;
    static Level level;
    static Hero hero;
    static Test test;
    static GameObject menuMain, menuLevel, transition;
    static WindowMove[] windows;
    static WindowTransparent losing;

    /// <summary>
    /// Loads the scene and prints the state after one more second. It then runs one command per
    /// input line until input ends or Application.quitRequested is set.
    /// </summary>
    public static void Main()
    {
        Load();
        Console.WriteLine(Run("wait 1"));
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Run(line));
        }
    }

    /// <summary>
    /// Creates a named object under parent, or at the root when parent is null, then sets its own
    /// active flag. Components added later to an inactive object get no Awake or OnEnable until it
    /// becomes active in the hierarchy.
    /// </summary>
    static GameObject Node(string name, GameObject parent, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent?.transform);
        go.SetActive(active);
        return go;
    }
    static T Add<T>(string name, GameObject parent) where T : Component, new() => Node(name, parent).AddComponent<T>();
    /// <summary>
    /// Adds a child named after the parent and its index, so a chain's links are named 5.0 to 5.4.
    /// The angle is a world angle. Width and height go into the scale, which also sizes the default
    /// one-by-one collider box.
    /// </summary>
    static GameObject Part(GameObject parent, float x, float y, float angle, float width, float height, bool collider = true)
    {
        var go = Node(parent.name + "." + parent.transform.childCount, parent);
        go.transform.localPosition = new Vector3(x, y, 0);
        go.transform.eulerAngles = new Vector3(0, 0, angle);
        go.transform.localScale = new Vector3(width, height, 1);
        if (collider)
        {
            go.AddComponent<Collider2D>();
        }
        return go;
    }
    /// <summary>
    /// Places count parts evenly round a circle and turns each by its own angle, so its width lies
    /// along the radius. With count 4 and radius 1.5 they sit near (1.5, 0), (0, 1.5), (-1.5, 0)
    /// and (0, -1.5), at 0, 90, 180 and 270 degrees.
    /// </summary>
    static void Ring(GameObject parent, int count, float radius, float width, float height)
    {
        for (int i = 0; i < count; i++)
        {
            float angle = 360f * i / count, r = angle / Mathf.Rad2Deg;
            Part(parent, radius * MathF.Cos(r), radius * MathF.Sin(r), angle, width, height);
        }
    }
    /// <summary>
    /// Registers an inactive root under Objects/number so that Resources.Load finds it. Instantiate
    /// copies keep that inactive flag, so a copy's scripts wake only when the copy is activated.
    /// </summary>
    static GameObject Prefab<T>(int number) where T : Component, new()
    {
        var go = Node(number.ToString(), null, false);
        Resources.Add("Objects/" + number, go);
        go.AddComponent<T>();
        return go;
    }
    /// <summary>
    /// The flags are set on the prefab while it is inactive, so no Awake has run yet and every copy
    /// carries them.
    /// </summary>
    static Rotating Rotor(int number, bool isCross = false, bool isBigCircle = false, bool isNode = false)
    {
        var rotating = Prefab<Rotating>(number).GetComponent<Rotating>();
        (rotating.isCross, rotating.isBigCircle, rotating.isNode) = (isCross, isBigCircle, isNode);
        return rotating;
    }
    static void Prefabs()
    {
        Prefab<Spawn>(1);
        var portal = Prefab<Collider2D>(2);
        portal.tag = "PORTAL";
        Part(portal, 0, 0, 0, 1, 1, false).AddComponent<RotateEffect>().speed = 180;
        Prefab<Collider2D>(3).AddComponent<Wall>();
        var field = Prefab<SpriteRenderer>(4);
        field.AddComponent<Collider2D>().size = new Vector2(0.5f, 3);
        field.AddComponent<ElectricField>();
        var chain = Prefab<Chain>(5);
        for (int i = 0; i < 5; i++)
        {
            Part(chain, 0, 0, 0, 1, 0.5f);
        }
        // Four bars three units long, centred 1.5 from the middle and lying along the radius, form
        // a cross that reaches three units from the centre.
        Ring(Rotor(6).gameObject, 4, 1.5f, 3, 0.3f);
        Part(Rotor(7, isCross: true).gameObject, 0, 0, 0, 1, 1);
        // Eight parts 0.3 thick and 2 long, set across the radius at distance 3, make a broken
        // ring.
        Ring(Rotor(8, isBigCircle: true).gameObject, 8, 3, 0.3f, 2);
        Part(Prefab<MovingObject>(9), 0, 0, 0, 2, 0.3f);
        Prefab<SpriteRenderer>(10).AddComponent<TransparentMoving>();
        var node = Prefab<MovingObject>(29);
        node.GetComponent<MovingObject>().isNode = true;
        Part(node, 0, 0, 0, 1, 1, false);
        Part(Rotor(31, isNode: true).gameObject, 2, 0, 0, 1, 1, false);
        for (int i = 1; i <= 36; i++)
        {
            Resources.Add("Floors/" + i, new Sprite { name = "Floor " + i });
        }
    }
    static WindowMove Window(string name, bool active)
    {
        var go = Node(name, menuMain, active);
        go.AddComponent<CanvasGroup>();
        return go.AddComponent<WindowMove>();
    }
    static WindowTransparent Popup(string name, GameObject layer)
    {
        var go = Node(name, layer);
        go.AddComponent<CanvasGroup>();
        return go.AddComponent<WindowTransparent>();
    }
    static Transform Sky(string name, Camera camera, float minimum)
    {
        var sky = Add<Renderer>(name, camera.gameObject).gameObject.AddComponent<StarsEffect>();
        (sky.color, sky.direction, sky.minimum) = (new Color(minimum, minimum, minimum, 1), 0.2f, minimum);
        return sky.transform;
    }

    /// <summary>A new start: the engine afresh, the prefabs, then the scene loaded and its first frame.</summary>
    public static void Load()
    {
        // Makes float.Parse and printed numbers use a dot whatever the machine's locale, so "tilt
        // 0.5" reads the same everywhere.
        CultureInfo.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        // Destroys everything an earlier Load made, so calling Load again restarts the game with
        // fresh objects.
        Engine.Clear();
        Application.quitRequested = false;
        // A new start: the game's static clocks begin at 0, as in a new process.
        MyVariables.currentTime = MyVariables.currentTimeUnscaled = MyVariables.currentTimeReal = 0;
        // Must come after Engine.Clear, which also empties the registered resources.
        Prefabs();
        // The scene root stays inactive while it is built, so no script wakes before its fields
        // are wired. It is switched on only at the end.
        var root = Node("Scene", null, false);
        variables = Add<MyVariables>("MyVariables", root);
        variables.myGraphicRaycaster = variables.gameObject.AddComponent<GraphicRaycaster>();
        var camera = Add<Camera>("Camera", root);
        camera.orthographicSize = 5;
        var cameraScript = camera.gameObject.AddComponent<CameraScript>();
        cameraScript.sky0 = Sky("sky0", camera, 0.3f);
        cameraScript.sky1 = Sky("sky1", camera, 0.5f);
        game = Add<Game>("Game", root);
        audio = Add<Audio>("Audio", root);
        var ad = Add<Ad>("Ad", root);
        (ad.idBanner, ad.idInterstitial) = ("banner-placeholder", "interstitial-placeholder");
        level = Add<Level>("Level", root);
        level.floor = Add<SpriteRenderer>("Floor", root).gameObject;
        level.floor.SetActive(false);
        Add<Pool>("Pool", root);
        test = Add<Test>("Test", root);
        test.myFont = new Font { name = "Font" };
        Add<Image>("MobileBanner", root);

        menuMain = Node("MainMenu", root);
        // The order matters: Run treats index 0 as the main window, 1 as the level list and 2 as
        // settings. Only the main window starts active.
        windows = new[] { Window("menu", true), Window("levels", false), Window("settings", false) };
        windows[1].transform.localScale = new Vector3(1.2f, 1.2f, 1);
        game.menu = windows[0];
        // A size of 37 lets a level number index its button directly and leaves slot 0 unused.
        // Every button starts locked.
        game.array = new Button[37];
        for (int i = 1; i <= 36; i++)
        {
            game.array[i] = Add<Button>("Level " + i, windows[1].gameObject);
            game.array[i].interactable = false;
        }
        game.screenToggle = Add<Toggle>("ScreenToggle", windows[2].gameObject);
        game.LanguageEng = new GameObject[2];
        game.LanguageRus = new GameObject[2];
        // Each button gets an English text as its graphic and a Russian text beside it, both
        // stored at the same index: 0 for Levels, 1 for Settings.
        foreach (var (label, i) in new[] { ("Levels", 0), ("Settings", 1) })
        {
            var button = Add<Button>(label, windows[0].gameObject);
            button.targetGraphic = Add<Text>(label, button.gameObject);
            ((Text)button.targetGraphic).fontSize = 37;
            game.LanguageEng[i] = button.targetGraphic.gameObject;
            game.LanguageRus[i] = Add<Text>(i == 0 ? "Уровни" : "Настройки", button.gameObject).gameObject;
        }
        // The clips last only a few seconds, so a track ends, and isPlaying turns false, soon
        // after it starts.
        audio.arrayMusic = new[] { new AudioClip("Track 1", 3), new AudioClip("Track 2", 4), new AudioClip("Track 3", 5) };
        audio.musicSource = audio.gameObject.AddComponent<AudioSource>();
        audio.musicToggle = Add<Toggle>("MusicToggle", windows[2].gameObject);

        menuLevel = Node("LevelScreen", root, false);
        var textArea = Add<Text>("TextArea", menuLevel);
        var deathText = Add<Text>("DeathText", menuLevel);
        audio.musicToggle2 = Add<Toggle>("MusicToggle2", menuLevel);

        var popups = Node("Popups", root);
        losing = Popup("losing", popups);
        level.learningScreen = Popup("learning", popups);
        level.endingScreen = Popup("ending", popups);

        transition = Add<Image>("Transition", root).gameObject;
        var fade = transition.AddComponent<Transition>();
        (fade.menuMain, fade.menuLevel, fade.menuLosing) = (menuMain, menuLevel, losing.gameObject);
        Add<RotateBar>("Spinner", transition);
        // The transition stays off until the level or menu command switches it on, which wakes its
        // scripts at that moment.
        transition.SetActive(false);

        var heroObject = Add<SpriteRenderer>("Hero", root).gameObject;
        heroObject.AddComponent<Collider2D>().size = new Vector2(0.5f, 0.5f);
        hero = heroObject.AddComponent<Hero>();
        hero.deathAnimation = Node("DeathAnimation", heroObject, false);
        // Once the parameter is 0 and one second of clip time has passed, TurnOff goes to every
        // script on this object.
        hero.deathAnimation.AddComponent<Animator>().AddEvent(0, 1, "TurnOff");
        hero.deathAnimation.AddComponent<ResetAnimation>();
        hero.deathAnimation.AddComponent<TempObject>();
        hero.hand = Node("Hand", root, false);
        var hand = hero.hand.AddComponent<Animator>();
        // The hand is a root object rather than a child of the hero, so these messages reach only
        // the scripts on the hand.
        hand.AddEvent(0, 0.5f, "CloseHand");
        hand.AddEvent(2, 0.5f, "OpenHand");
        hero.hand.AddComponent<Hand>();
        (hero.losingWindow, hero.textArea, hero.deathText) = (losing, textArea, deathText);
        // Activating the root gives Awake and OnEnable to every active object beneath it, depth
        // first. Start waits for the first frame.
        root.SetActive(true);
        // This frame runs every Start, so the scene is ready before the first command.
        Engine.Frame(FRAME);
    }

    /// <summary>One typed command; returns the status.</summary>
    public static string Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Numbers are read with int.Parse and float.Parse, so a missing or non-numeric argument
        // throws instead of giving a message. An empty line has no first word and falls through to
        // the help text.
        string arg = words.Length > 1 ? words[1] : "";
        float seconds = 1;
        // This is the first window that is active in the hierarchy, in the order menu, levels,
        // settings. It is null whenever the main menu is off.
        WindowMove shown = windows.FirstOrDefault(w => w.gameObject.activeInHierarchy);
        if (BUTTONS.Contains(words.FirstOrDefault()) && !variables.myGraphicRaycaster.enabled)
        {
            return "Input is off while a window fades.";
        }
        switch (words.FirstOrDefault())
        {
            case "level":
                int number = int.Parse(arg);
                if (shown != windows[1])
                {
                    return "The level buttons are not on screen.";
                }
                // The range is checked before the array is read, so "level 40" or "level 0" gives
                // the locked message and not an index error.
                if (number < 1 || number > 36 || !game.array[number].interactable)
                {
                    return $"Level {number} is locked.";
                }
                // The number is set first because switching the transition on wakes its scripts
                // within that same call.
                level.number = number;
                transition.SetActive(true);
                break;
            case "tutorial":
                if (!level.learningScreen.gameObject.activeSelf)
                {
                    return "The learning screen is not on screen.";
                }
                level.learningScreen.Hide();
                level.LoadGame();
                level.StartLevel();
                break;
            case "tilt":
                // The tilt stays in force for all later frames until the next tilt. For example,
                // "tilt 0.5 0 2" leans the phone for 100 frames.
                Input.acceleration = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
                seconds = words.Length > 3 ? float.Parse(words[3]) : 1;
                break;
            case "wait":
                seconds = float.Parse(arg);
                break;
            case "revive":
                if (!losing.gameObject.activeSelf)
                {
                    return "The losing window is not on screen.";
                }
                losing.Hide();
                hero.Revive();
                break;
            case "menu":
                // Refused while a transition is already running, so a second tap does not restart
                // it.
                if (!menuLevel.activeSelf || transition.activeSelf)
                {
                    return "The menu button is not on screen.";
                }
                transition.SetActive(true);
                break;
            case "open":
                // The target window is found by object name, and the shown window is told about it
                // before it hides.
                WindowMove next = windows.FirstOrDefault(w => w.name == arg);
                if (shown == null || next == null)
                {
                    return shown == null ? "The main menu is not on screen." : "No window " + arg + ".";
                }
                shown.nextWindow = next;
                shown.Hide();
                if (next == windows[1])
                {
                    game.CheckButtons();
                }
                break;
            case "music":
                // Uses the settings toggle when settings are shown, and otherwise the level
                // screen's toggle when that screen is up.
                Toggle toggle = shown == windows[2] ? audio.musicToggle : menuLevel.activeSelf ? audio.musicToggle2 : null;
                if (toggle == null)
                {
                    return "No music toggle is on screen.";
                }
                // The flipped toggle is copied into the flag before the music is switched, saved
                // and reset.
                toggle.isOn = !toggle.isOn;
                audio.musicFlag = toggle.isOn;
                audio.TurnMusic();
                audio.Save();
                audio.Reset();
                break;
            case "screen":
                if (shown != windows[2])
                {
                    return "The screen toggle is not on screen.";
                }
                game.screenToggle.isOn = !game.screenToggle.isOn;
                game.reversed = game.screenToggle.isOn;
                game.ReversedScreen();
                break;
            case "link":
                if (shown == null)
                {
                    return "The main menu is not on screen.";
                }
                game.OpenLink(arg);
                break;
            case "contextmenu":
                // Searches Test's instance methods, public or not, for one whose ContextMenu item
                // equals the single word given, so an item name containing a space cannot be
                // typed. The method is invoked with no arguments.
                MethodInfo method = typeof(Test).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                    .FirstOrDefault(m => m.GetCustomAttribute<ContextMenu>()?.menuItem == arg);
                if (method == null)
                {
                    return "No context menu " + arg + ".";
                }
                method.Invoke(test, null);
                // No frames run, so the status shows the method's effect at once.
                seconds = 0;
                break;
            case "quit":
                variables.ExitGame();
                return "Bye.";
            default:
                return "Commands: level N, tutorial, tilt X Y [S], wait S, revive, menu, open menu|levels|settings, music, screen, link URL, contextmenu NAME, quit";
        }
        // Rounds the seconds to whole frames: 2.5 gives 125 frames, and zero or a negative value
        // runs none.
        for (int i = (int)Math.Round(seconds / FRAME); i > 0; i--)
        {
            Engine.Frame(FRAME);
        }
        return Status();
    }

    /// <summary>
    /// Builds a two-line summary from the live scene without changing anything in the game.
    /// </summary>
    static string Status()
    {
        var up = new List<string>();
        if (menuMain.activeSelf)
        {
            up.Add("main menu (" + string.Join(", ", windows.Where(w => w.gameObject.activeSelf).Select(w => w.name)) + ")");
        }
        if (menuLevel.activeSelf)
        {
            up.Add("level screen " + hero.textArea.text);
        }
        up.AddRange(new[] { losing, level.learningScreen, level.endingScreen, }.Where(w => w.gameObject.activeSelf).Select(w => w.name));
        if (transition.activeSelf)
        {
            up.Add("transition");
        }
        string heroState = !hero.gameObject.activeSelf ? "off" : hero.myPosition + (hero.stop ? " still" : " moving");
        AudioSource music = audio.musicSource;
        // The implicit bool skips null and destroyed entries, so only existing, active pooled
        // objects are counted.
        int objects = Pool.array.Cast<GameObject>().Count(g => g && g.activeSelf);
        // Deaths come from PlayerPrefs, which keeps them in a file, so the count carries over from
        // earlier runs.
        return $"Up: {string.Join(", ", up)}. Level {level.number}.\n"
            + $"Hero: {heroState}. Deaths: {PlayerPrefs.GetInt("death")}. Time scale: {Time.timeScale}. Level objects: {objects}. "
            + $"Music: {music.clip?.name ?? "none"}, {(music.isPlaying ? "playing" : "silent")}.";
    }
}
