// The start: does the engine's part for the game's scripts. It registers the three build scenes, each built
// from the game's real classes with their serialized fields set as a scene load would, loads scene 0 and runs
// frames from the commands read on standard input (see README.md). Missing art is a blank placeholder object.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Example
{
    /// <summary>
    /// Length in seconds of every frame the commands run; only the first frame of a fresh start
    /// runs with zero.
    /// </summary>
    const float Frame = 0.02f;

    public static void Main() { Run(Console.In); }

    // Loads scene 0 unless a scene is loaded already, then runs the commands.
    public static void Run(TextReader input)
    {
        // The active buildIndex is -1 before any load, so scenes are registered and scene 0 loaded
        // only when nothing is active yet, as on a first call or after Engine.Reset.
        if (SceneManager.GetActiveScene().buildIndex < 0)
        {
            Engine.AddScene(0, "Menu", Menu);
            Engine.AddScene(1, "Ingame", Ingame);
            Engine.AddScene(2, "Flappy_1", Flappy);
            SceneManager.LoadScene(0);
            // LoadScene only marks scene 0 as pending, so this zero-length frame builds it at its
            // end, and the next frame gives its behaviours Start and a first Update.
            Engine.RunFrame(0);
            Engine.RunFrame(Frame);
        }
        string line;
        while (!Engine.Quitting && (line = input.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            // Stays at one frame for every command but a parsed wait; when a wait's number fails
            // to parse, TryParse leaves seconds at 0, and Math.Max below still runs one frame.
            double seconds = Frame;
            if (words[0] == "show")
            {
                Show();
                continue;
            }
            // A press is seen by Input during exactly the next frame, which the loop below always
            // runs; click without an argument falls through to the unknown-command message.
            if (words[0] == "press") Engine.Press("Fire1");
            else if (words[0] == "escape") Engine.Press("Escape");
            else if (words[0] == "trigger" || words[0] == "collide") Contact(words);
            else if (words[0] == "click" && words.Length > 1) Click(words);
            else if (words[0] != "wait" || words.Length < 2 || !double.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                Console.WriteLine("unknown command: " + line);
            // A scene loaded by the last frame gets one more, so that its Start has run.
            int frames = (int)Math.Max(1, Math.Ceiling(seconds / Frame));
            // Example: wait 0.05 gives about 2.5 frames, rounded up to 3; if the third frame ends
            // in a load, frames becomes 4 and one more frame runs. A quit ends the loop early.
            for (int i = 0; i < frames && !Engine.Quitting; i++)
                if (Engine.RunFrame(Frame) && i == frames - 1) frames++;
        }
    }

    // trigger/collide NAME [AT]: a copy of the prefab NAME (or the live object NAME) meets AT, the player by default.
    static void Contact(string[] words)
    {
        var at = words.Length > 2 ? GameObject.Find(words[2]) : GameObject.FindGameObjectWithTag("Player");
        // Prefabs are searched first, so a prefab name always spawns a fresh copy, even when a
        // live object has the same name; a bare trigger gives a null name, which matches neither.
        var prefab = Engine.Prefabs.FirstOrDefault(p => p.name == words.ElementAtOrDefault(1));
        // The copy stands at AT's position. Instantiate has already run its Awake, but not its
        // Start, when the contact is sent. Without a prefab, the live object named NAME is used.
        var other = prefab != null && at != null
            ? UnityEngine.Object.Instantiate(prefab, at.transform.position, Quaternion.Euler(0, 0, 0))
            : GameObject.Find(words.ElementAtOrDefault(1));
        if (at == null || other == null)
        {
            Console.WriteLine("nothing to " + string.Join(" ", words));
            return;
        }
        // Each of the two objects gets the message about the other: a Collider2D for trigger, a
        // Collision2D for collide.
        Engine.Contact(at, other, words[0] == "trigger");
    }

    // click TYPE.METHOD [VALUE]: as a button or toggle calls a public method of a live component, or a static one.
    static void Click(string[] words)
    {
        var names = words[1].Split('.');
        // GetType needs the exact type name from the assembly that holds GameMaster; a name with
        // no dot, or with more than one, leaves method null.
        var type = typeof(GameMaster).Assembly.GetType(names[0]);
        var method = names.Length == 2 ? type?.GetMethod(names[1]) : null;
        // A static method gets a null target; an instance method is called on the first matching
        // component found on an active object.
        var target = method == null || method.IsStatic ? null : UnityEngine.Object.FindObjectOfType(type);
        if (method == null || !method.IsStatic && target == null)
        {
            Console.WriteLine("nothing to click: " + words[1]);
            return;
        }
        try
        {
            // VALUE is converted to each parameter's type, so a parameterless method ignores it; a
            // missing VALUE throws IndexOutOfRangeException in ToArray, inside the try.
            var args = method.GetParameters().Select(p => Convert.ChangeType(words[2], p.ParameterType, CultureInfo.InvariantCulture));
            var result = method.Invoke(target, args.ToArray());
            if (method.ReturnType != typeof(void)) Console.WriteLine(words[1] + ": " + result);
        }
        catch (Exception e)
        {
            // Invoke wraps the method's own exception in TargetInvocationException, so its inner
            // message is shown; a conversion error has no inner exception and is shown as is.
            Console.WriteLine("click " + words[1] + " failed: " + (e.InnerException ?? e).Message);
        }
    }

    static void Show()
    {
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
        // Objects are listed in creation order, and only those active in their hierarchy, so
        // prefabs and anything under an inactive parent are left out.
        foreach (var go in Engine.Objects.Where(o => o.activeInHierarchy))
        {
            var line = go.name + " [" + go.tag + "] at " + go.transform.position + " scale " + go.transform.localScale
                + " rotation " + go.transform.rotation.eulerAngles;
            var text = go.GetComponent<Text>();
            var mesh = go.GetComponent<TextMesh>();
            if (text != null) line += " text \"" + text.text + "\" " + text.color;
            if (mesh != null) line += " text \"" + mesh.text + "\" " + mesh.color;
            if (go.GetComponent<SpriteRenderer>() != null) line += " sprite " + go.GetComponent<SpriteRenderer>().color;
            if (go.GetComponent<Rigidbody2D>() != null) line += " gravityScale " + go.GetComponent<Rigidbody2D>().gravityScale;
            Console.WriteLine(line);
        }
    }

    /// <summary>
    /// Scene builders run inside Engine.Load while building is set, so no Awake happens until the
    /// whole scene exists and every Set has filled its field.
    /// </summary>
    static void Menu()
    {
        Add<DataStorage>("DataStorage");
        var audio = Add<AudioManager>("AudioManager");
        Set(audio, "sounds", new[] { "jump", "ItemPick", "letterpick", "increaseuser", "deathsound", "ButtonPress" }
            .Select(n => new Sound { name = n, clip = new AudioClip { name = n, length = 1 }, loop = n == "increaseuser" }).ToArray());
        Set(audio, "music", new[] { 20f, 25f, 30f, 46.2f }
            .Select((length, i) => new Sound { name = "music" + i, clip = new AudioClip { name = "music" + i, length = length } }).ToArray());
        Add<GameMaster>("GameMaster", "GM");
        var highscore = Add<Text>("HighscoreText");
        Set(highscore.gameObject.AddComponent<DisplayHighscore>(), "highscore", highscore);
        // The panel starts inactive, so GameObject.Find cannot reach it until it is activated.
        Set(Add<DisplaySettings>("SettingsButton"), "settingsDialogue", Inactive("SettingsPanel"));
        Add<StartIngameScene>("StartButton");
        Add<Uiscript>("ReplayButton");
    }

    static void Ingame()
    {
        var gm = Add<GameMaster>("GameMaster", "GM");
        gm.obsCreator = Add<WallCreator>("WallCreator");
        gm.obsCreator.transform.position = new Vector3(12, 0, 0);
        // There are fifteen prefabs, so WallCreator draws from them with Random.Range(0, 15).
        Set(gm.obsCreator, "prefabs", new[] { "wall", "Enemy", "coin", "star", "bluepill", "greenpill", "redpill", "mushroom",
            "letterG", "letterR", "letterA", "letterV", "letterI", "letterT", "letterY" }.Select(Obstacle).ToArray());
        var panel = new GameObject("GameOverPanel");
        var score = Add<Text>("ScoreResultText");
        var highscore = Add<Text>("HighscoreResultText");
        score.transform.SetParent(panel.transform);
        highscore.transform.SetParent(panel.transform);
        highscore.gameObject.AddComponent<Animator>().enabled = false;
        highscore.gameObject.AddComponent<Animation>().enabled = false;
        var ui = panel.AddComponent<GameOverUI>();
        Set(ui, "score", score);
        Set(ui, "highscore", highscore);
        // It is deactivated after its children and GameOverUI are attached, so the whole panel
        // stays asleep and cannot be found by name until it is activated.
        panel.SetActive(false);
        Set(gm, "gameOverUI", panel);
        // Each Prefab leaves Engine.Objects, so these objects never update and can only be reached
        // through these fields or Engine.Prefabs.
        gm.gravityTextFullObject = Prefab("GravityTextFull");
        gm.creditsTextObject = Prefab("CreditsText");
        gm.endingTextObject = Prefab("EndingText");
        gm.galbenorLogoObject = Prefab("Logo");
        gm.fireworks = Add<ParticleSystem>("Fireworks");

        var player = Add<Player>("Player", "Player");
        player.transform.position = new Vector3(-5, -3, 0);
        player.gameObject.AddComponent<Rigidbody2D>();
        player.gameObject.AddComponent<SpriteRenderer>().color = new Color(231 / 255f, 180 / 255f, 114 / 255f);
        player.gameObject.AddComponent<Collider2D>();
        player.stompEffect = Add<ParticleSystem>("StompParticles");
        player.scoretext = Prefab("ScoreText");
        // Components added to a prefab travel with it, because Instantiate clones every component
        // except the Transform.
        player.scoretext.AddComponent<TextMesh>();
        player.multipliertext = Prefab("MultiplierText");
        player.multipliertext.AddComponent<TextMesh>();
        player.starsize = Prefab("StarSize");
        player.coinwave = Prefab("coinwave");
        player.coinwave.AddComponent<Collider2D>();
        Set(player.coinwave.AddComponent<Coin>(), "pickUpParticle", Prefab("PickUpParticle").transform);

        Add<ScoreCount>("ScoreText").gameObject.AddComponent<Text>();
        Add<TextGravity>("GravityText").gameObject.AddComponent<Text>();
        var ad = Add<AdMobService>("AdMobService");
        Set(ad, "toastObject", Inactive("Toast"));
        var check = Add<CheckRewarded>("CheckRewarded");
        Set(check, "ad", ad);
        Set(check, "rewVideoBtn", Inactive("ReviveButton"));
        Set(check, "rewVideoBtn1", Inactive("ReviveButton1"));
        // Social.ReportScore here always answers false, so enterScore only logs a warning.
        Set(Add<PlayService>("PlayService", "PlayService"), "leaderboardId", "highscore_leaderboard");
        var destroyer = Add<Destroyer>("Destroyer");
        destroyer.transform.position = new Vector3(-15, 0, 0);
        destroyer.gameObject.AddComponent<Collider2D>();
        Add<Camera>("MainCamera", "MainCamera");
        var parallax = Add<Parallexing>("Parallax");
        parallax.smoothing = 1;
        parallax.backgrounds = new[] { 1, 2 }.Select(z => new GameObject("Background" + z) { transform = { position = new Vector3(0, 0, z) } }.transform).ToArray();
    }

    /// <summary>
    /// Builds two tiles 18.72 units apart along x and one scrolling object, each on a Rigidbody2D
    /// that RunFrame moves by its velocity.
    /// </summary>
    static void Flappy()
    {
        for (int i = 0; i < 2; i++)
        {
            var tile = Add<Rigidbody2D>("Tile" + i);
            tile.transform.position = new Vector3(18.72f * i, 0, 0);
            tile.gameObject.AddComponent<SpriteRenderer>();
            tile.gameObject.AddComponent<FlappyRepeatBackground>();
        }
        Add<Rigidbody2D>("ScrollObject").gameObject.AddComponent<FlappyScrollObject>();
        Add<Uiscript>("ReplayButton");
    }

    static T Add<T>(string name, string tag = "Untagged") where T : Component, new()
    {
        return new GameObject(name) { tag = tag }.AddComponent<T>();
    }

    static GameObject Inactive(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    static GameObject Prefab(string name)
    {
        var go = new GameObject(name);
        Engine.MakePrefab(go);
        return go;
    }

    // A wall, an Enemy or a pickup: tagged with its name, moved left by MoveObject.
    static GameObject Obstacle(string name)
    {
        var go = Prefab(name);
        go.tag = name;
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<Collider2D>();
        go.AddComponent<MoveObject>();
        return go;
    }

    // Sets a serialized field, private ones too, as Unity's scene loading does.
    static void Set(object target, string field, object value)
    {
        // With these flags, GetField sees the runtime type's own fields and its non-private
        // inherited ones; a name it cannot find gives null, and the call throws
        // NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }
}
