// The console host, the game's start: it does Unity's part for the scripts of src/. It builds each
// scene in code with the values an inspector would set, runs frames at 60 a second, turns typed
// commands into taps and button presses, and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public static class Host
{
    /// <summary>
    /// Each Engine.Frame advances this fixed 1/60 s, so "wait S" becomes a frame count: "wait 1.5"
    /// runs Round(1.5 × 60) = 90 frames.
    /// </summary>
    const float frameLength = 1 / 60f;

    /// <summary>
    /// Opaque black, used for the full-screen fade and fader pictures.
    /// </summary>
    static readonly Color black = new Color(0, 0, 0, 1);

    //The pointer's colours, and the segments' by myId.
    static readonly Color[] colors =
    {
        new Color(0.94f, 0.26f, 0.21f, 1), new Color(1, 0.6f, 0, 1), new Color(1, 0.92f, 0.23f, 1), new Color(0.3f, 0.69f, 0.31f, 1),
        new Color(0.13f, 0.59f, 0.95f, 1), new Color(0.61f, 0.15f, 0.69f, 1), new Color(0, 0.74f, 0.83f, 1), new Color(0.91f, 0.12f, 0.39f, 1)
    };

    //The loaded scene and the buttons on it, by the method that each calls.
    static string scene;
    /// <summary>
    /// Holds only the buttons of the scene built last, because Begin clears it before each builder
    /// registers its own. A second Button call with the same name replaces the entry.
    /// </summary>
    static readonly Dictionary<string, (GameObject go, Action press)> buttons = new Dictionary<string, (GameObject, Action)>();

    /// <summary>
    /// Prints the first screen, then one screen per input line until ReadLine returns null at the
    /// end of input.
    /// </summary>
    public static void Main()
    {
        Console.WriteLine(Start());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Do(line));
        }
    }

    //Registers the scenes and loads Scene_Game.
    public static string Start()
    {
        // All scenes must be registered before the first load, since LoadScene throws
        // ArgumentException for any name missing from Engine.Scenes.
        Engine.Scenes["Scene_Game"] = BuildGame;
        Engine.Scenes["Scene_Challanges"] = BuildChallenges;
        for (int i = 1; i <= 4; i++)
        {
            // C# shares one for-loop variable across all iterations, so without this copy every
            // lambda would see the final value 5 and try to build Scene_C5.
            int number = i;
            Engine.Scenes["Scene_C" + number] = () => BuildChallenge(number);
        }
        // LoadScene only records the name. The frame after it has no behaviours to run, and at its
        // end Engine.Load builds Scene_Game. The "wait" frame then runs Awake, Start and the first
        // Update of the new scene.
        SceneManager.LoadScene("Scene_Game");
        Engine.Frame(frameLength);
        return Do("wait");
    }

    //tap, wait S (one frame without S), or a button's name; returns the screen after it.
    public static string Do(string command)
    {
        // RemoveEmptyEntries drops repeated spaces. An empty line gives no words, so word is "",
        // which matches no branch and is reported as unknown.
        var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var word = words.Length == 0 ? "" : words[0];
        // Defaults to one frame for a bare "wait". When TryParse fails, as for "wait x", the whole
        // condition is false and "wait" falls through to the button lookup, which reports it as
        // unknown.
        double seconds = frameLength;
        if (word == "tap")
        {
            // Tap only arms the input for the next frame, so the frame run right after it is the
            // one whose Update sees the press.
            Engine.Tap();
            Engine.Frame(frameLength);
        }
        else if (word == "wait" && (words.Length == 1 || double.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)))
        {
            // At least one frame always runs: "wait 0" or a negative time still advances 1 frame,
            // and "wait 0.2" runs 12.
            for (long frames = Math.Max(1, (long)Math.Round(seconds / frameLength)); frames > 0; frames--)
            {
                Engine.Frame(frameLength);
            }
        }
        else if (buttons.TryGetValue(word, out var button) && OnScreen(button.go))
        {
            button.press();
            Engine.Frame(frameLength);
        }
        else
        {
            // No frame runs in this case. A known button that is hidden gets its own message,
            // anything else gets the usage text, and the unchanged screen follows either way.
            return (buttons.ContainsKey(word) ? word + " is not on the screen." : "Unknown command '" + command + "': tap, wait S or a button.") + "\n" + Screen();
        }
        return Screen();
    }

    //The scene, its visible texts, the buttons that can be pressed, and the pointer over the wheel.
    public static string Screen()
    {
        // The first line is the name of the last scene built, set by Begin.
        var screen = new StringBuilder(scene);
        foreach (var text in Object.FindObjectsOfType<Text>())
        {
            // Texts with zero alpha are left out, such as the menu's score label, which is built
            // fully transparent.
            if (text.enabled && text.color.a > 0)
            {
                // Equals compares all four channels exactly, so only pure opaque red or green gets
                // a suffix. Any other colour is printed without one.
                var name = text.color.Equals(Color.red) ? " red" : text.color.Equals(Color.green) ? " green" : "";
                screen.Append("\n  \"" + text.text + "\" size " + text.fontSize + name);
            }
        }
        // With no visible buttons the line ends right after "buttons:", which the tests match as
        // "buttons:\n".
        screen.Append("\n  buttons:" + string.Concat(buttons.Where(b => OnScreen(b.Value.go)).Select(b => " " + b.Key)));
        // FirstOrDefault, because the challenge select scene has no PlayerController; then the
        // pointer line is skipped.
        var player = Object.FindObjectsOfType<PlayerController>().FirstOrDefault();
        if (player != null)
        {
            screen.Append("\n  pointer colour " + PlayerController.colorId + ", under it " + (Under()?.ToString() ?? "none") + (player.flash.active ? ", flash" : ""));
        }
        return screen.ToString();
    }

    //The myId of the segment under the pointer's tip, or null.
    public static int? Under()
    {
        // First throws when no live PlayerController exists, so Under may be called only in
        // Scene_Game or a Scene_C scene.
        var player = Object.FindObjectsOfType<PlayerController>().First();
        // A zero direction makes Raycast a point test: it returns the enabled circle collider that
        // contains the tip's world position.
        var hitInfo = Physics2D.Raycast(player.hitOrgin.position, Vector2.zero);
        // Every collider built here sits on a segment that also has a ColorController. A null
        // result means the tip is over a gap between segments.
        return hitInfo.collider == null ? (int?)null : hitInfo.transform.GetComponent<ColorController>().myId;
    }

    //A button is on the screen while its object is active and its image or text is enabled.
    static bool OnScreen(GameObject go)
    {
        // The cast to Behaviour lets ?? choose between two component types: the Image if present,
        // otherwise the Text. An object with neither counts as on screen whenever it is active.
        var graphic = (Behaviour)go.GetComponent<Image>() ?? go.GetComponent<Text>();
        return go.activeInHierarchy && (graphic == null || graphic.enabled);
    }

    static void BuildGame()
    {
        // Begin must come first so that the previous scene's buttons are gone before this scene
        // registers its own.
        Begin("Scene_Game");
        var music = Make("Music", null, 0, 0);
        music.AddComponent<AudioSource>();
        music.AddComponent<MusicManager>();

        var scoreText = Label("Score", "0", null);
        // Alpha 0 keeps the score out of Screen until its colour is given some alpha.
        scoreText.color = new Color(1, 1, 1, 0);
        // The endless game uses six segments.
        Pointer(6, scoreText);

        //Added before the death panel's scripts, so that its Start hides the panel before they start.
        var manager = Make("GameManager", null, 0, 0).AddComponent<GameManager>();
        manager.scoreText = scoreText;
        manager.lastScoreText = Label("LastScore", "", null);
        manager.bestScoreText = Label("BestScore", "", null);
        // The picture itself is the button, and its Image is what OnScreen checks, so disabling
        // that Image hides the button.
        var challenges = Button("GotoChallanges", Picture("Challenges", colors[4], null), manager.GotoChallanges);
        manager.gunShopImage = challenges.GetComponent<Image>();
        manager.gunShopCircleBackGround = Picture("Circle", colors[6], challenges.transform).GetComponent<Image>();
        manager.gunShopTitle = Label("ChallengesTitle", "Challenges", challenges.transform);
        manager.startingPlayerRotSpeed = 3;

        var title = Label("Title", "Match The Colour", null);
        title.gameObject.AddComponent<Animator>();
        var prompt = Label("TapToStart", "Tap To Start", null);
        prompt.fontSize = 40;
        var pulse = prompt.gameObject.AddComponent<TapToStartAnimScript>();
        pulse.animSpeed = 20;
        pulse.waitBetweenIntervals = 5;
        pulse.titleText = title;
        manager.tapToStartGo = prompt.gameObject;
        // The start button is a transparent picture, yet Screen still lists it, because OnScreen
        // checks only whether the Image is enabled, not its alpha.
        manager.startTapGo = Button("StartGame", Picture("StartButton", new Color(1, 1, 1, 0), null), manager.StartGame);
        manager.menuEffector = Picture("MenuEffector", colors[5], null);
        manager.newBest = Label("NewBest", "New Best!", null).gameObject;
        manager.fadeImage = Picture("FadeImage", black, null);
        manager.adNeededToShowAd = 3;

        // The death panel starts fully transparent.
        var panel = Picture("DeathPanel", new Color(0, 0, 0, 0), null);
        panel.AddComponent<DeathPanelController>().fadeInSpeedDeathPanel = 1;
        Label("RevTimer", "5", panel.transform).gameObject.AddComponent<RevTimer>().startValue = 5;
        // Fade attaches FadeRevScreen at speed 2. The flag is true only for the heart, the one
        // picture among the faded children.
        Fade(Label("ReviveText", "Continue?", panel.transform).gameObject, false);
        var heart = Fade(Picture("Heart", colors[0], panel.transform), true);
        manager.heartBackGround = heart.GetComponent<Image>();
        // The label object is itself the button, so the label and the button show or hide
        // together.
        Button("SYSad", Fade(Label("SYSad", "Watch An Ad To Revive", panel.transform).gameObject, false), manager.SYSad);
        Button("SkipRevScreen", Fade(Label("SkipRevScreen", "No Thanks", panel.transform).gameObject, false), manager.SkipRevScreen);
        manager.deathPanel = panel;
    }

    static void BuildChallenges()
    {
        Begin("Scene_Challanges");
        var select = Make("SFC", null, 0, 0).AddComponent<SFC>();
        select.fadeImage = Picture("FadeImage", black, null);
        // The Menu label is the BackToMenu button.
        Button("BackToMenu", Label("Menu", "Menu", null).gameObject, select.BackToMenu);
        select.c1Text = Label("C1", "Challenge 1", null);
        select.c2Text = Label("C2", "Challenge 2", null);
        select.c3Text = Label("C3", "Challenge 3", null);
        select.c4Text = Label("C4", "Challenge 4", null);
        // Each challenge label doubles as its button, so its red or green colour and its button
        // name appear together on the screen.
        Button("C1", select.c1Text.gameObject, select.C1);
        Button("C2", select.c2Text.gameObject, select.C2);
        Button("C3", select.c3Text.gameObject, select.C3);
        Button("C4", select.c4Text.gameObject, select.C4);
    }

    static void BuildChallenge(int number)
    {
        Begin("Scene_C" + number);
        // Needed points grow by five per challenge: C1 needs 5 and C4 needs 20, so C2's label
        // starts as "0/10".
        var needed = number * 5;
        var scoreText = Label("ChallengeScore", "0/" + needed, null);
        // Challenges use eight segments, one for each entry of colors.
        var player = Pointer(8, scoreText);
        player.isChallenge = true;
        // Exactly one of the four flags is true, picked by the number.
        player.isChallenge1 = number == 1;
        player.isChallenge2 = number == 2;
        player.isChallenge3 = number == 3;
        player.isChallenge4 = number == 4;
        player.cScoreNeedToWin = needed;
        player.challengeScoreText = scoreText;
        player.challengeFader = Picture("ChallengeFader", black, null);
        player.winTextC = Label("WinText", "Challenge Won!", null).gameObject;
    }

    //The camera, the wheel of segments on a ring round the centre, and the pointer over it.
    static PlayerController Pointer(int segments, Text scoreText)
    {
        Make("Main Camera", null, 0, 0).AddComponent<Camera>().orthographicSize = 6.5f;
        var wheel = Make("BackGround", null, 0, 0);
        for (int i = 0; i < segments; i++)
        {
            // Angles run from +y towards +x, so segment 0 sits at (0, 3) and, with six segments,
            // segment 1 at (2.6, 1.5), clockwise round the centre.
            double angle = 2 * Math.PI * i / segments;
            var segment = Make("Segment" + i, wheel.transform, (float)(3 * Math.Sin(angle)), (float)(3 * Math.Cos(angle)));
            // colors[i] caps the wheel at eight segments; a larger count would throw
            // IndexOutOfRangeException.
            segment.AddComponent<SpriteRenderer>().color = colors[i];
            // On the radius-3 ring, neighbours with six segments are 3 apart (6·sin 30°), leaving
            // a 1-unit gap between radius-1 circles. With eight segments they are 2.30 apart,
            // leaving a 0.30 gap where Under gives null.
            segment.AddComponent<CircleCollider2D>().radius = 1;
            // myId equals the colour index, which is why Under's result can be compared with
            // PlayerController.colorId.
            segment.AddComponent<ColorController>().myId = i;
        }

        var pointer = Make("Player", null, 0, 0);
        pointer.AddComponent<SpriteRenderer>();
        var player = pointer.AddComponent<PlayerController>();
        player.colors = colors;
        // As a child at local (0, 3), the tip rotates with the pointer and sweeps the same
        // radius-3 ring that the segment centres lie on.
        player.hitOrgin = Make("HitOrgin", pointer.transform, 0, 3).transform;
        player.scoreText = scoreText;
        // Flash is a separate root object; only its active flag matters to Screen, which prints it
        // as ", flash".
        player.flash = Make("Flash", null, 0, 0);
        player.flash.AddComponent<SpriteRenderer>();
        player.shot = pointer.AddComponent<AudioSource>();
        player.backGround = wheel;
        // RotTarget is a root object placed at (0, 5), not a child of the pointer.
        player.rotTarget = Make("RotTarget", null, 0, 5).transform;
        return player;
    }

    static void Begin(string name)
    {
        // The old scene's objects have already been removed by Engine.Load before the builder
        // calls this.
        scene = name;
        buttons.Clear();
    }

    static GameObject Make(string name, Transform parent, float x, float y)
    {
        var go = new GameObject(name);
        // The parent is set before localPosition, so the position given is relative to that
        // parent.
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static Text Label(string name, string text, Transform parent)
    {
        // The label keeps Text's default font size of 14, the "size 14" seen in the screens.
        var label = Make(name, parent, 0, 0).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static GameObject Picture(string name, Color color, Transform parent)
    {
        var go = Make(name, parent, 0, 0);
        go.AddComponent<Image>().color = color;
        return go;
    }

    static GameObject Button(string name, GameObject go, Action press)
    {
        // Button only records the name and the action; it adds no component to the object.
        buttons[name] = (go, press);
        return go;
    }

    static GameObject Fade(GameObject go, bool isImage)
    {
        var fade = go.AddComponent<FadeRevScreen>();
        fade.speed = 2;
        fade.isImage = isImage;
        return go;
    }
}
