/*
 * Builds the game's two scenes from its own scripts, wiring their fields and button clicks in
 * code. Register puts the builders into Engine.scenes, and Engine.LoadScene runs one with building
 * set, so objects made here get Awake and OnEnable only once the whole scene exists. Game makes
 * the camera, one Game object carrying the level, field, spawner, panel and score scripts, the
 * node, chip and figure prefabs, three spawn spots and three canvas panels whose buttons call into
 * those scripts. The figure prefabs also go into shapes, so Shape can find one by name once Game
 * has run. Make, Button and Blank are the helpers every builder uses.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The game's two scenes, built from its own components and wired as the inspector wires them.
/// Sprites are blank placeholders named after what they stand for; the animator clips are plain
/// actions standing in for the animation assets.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Null until Game runs, so Shape throws before then; First also throws for a name that no
    /// shape has.
    /// </summary>
    static GameObject[] shapes;

    /// <summary>
    /// Must come before Engine.LoadScene; index 0 is the splash and 1 the game, and a second call
    /// only overwrites both entries.
    /// </summary>
    public static void Register()
    {
        Engine.scenes[0] = Splash;
        Engine.scenes[1] = Game;
    }

    public static GameObject Shape(string name) => shapes.First(shape => shape.name == name);

    static void Splash()
    {
        var splash = Make("Preview").AddComponent<SplashScene>();
        splash.img = splash.gameObject.AddComponent<Image>();
        splash.enPreview = Blank("preview en");
        splash.ruPreview = Blank("preview ru");
        Make("SignIn").AddComponent<SignIn>();
    }

    static void Game()
    {
        var camera = Make("Camera").AddComponent<Camera>();
        camera.transform.position = new Vector3(0, -2.5f, -10);
        // With the stub camera's 1080×1920 pixels this shows 18 units high, from y -11.5 to 6.5,
        // and about 10.1 wide, enough for the board Player.Board reads at -4.5 to 4.5 and the
        // spots at y -9.
        camera.orthographicSize = 9;
        var background = Make("Background").AddComponent<SpriteRenderer>();

        // These scripts share one object and reach one another only through the fields set next.
        var game = Make("Game");
        var level = game.AddComponent<Level>();
        var field = game.AddComponent<Field>();
        var spawner = game.AddComponent<Spawner>();
        var panels = game.AddComponent<ActivePanel>();
        var score = game.AddComponent<PanelScore>();
        var events = game.AddComponent<EventTrigger>();
        game.AddComponent<Hand>();
        level.spawner = spawner;
        level.field = field;
        level.panelScore = score;
        field.container = Make("Board").transform;
        // Prefab takes the node out of the scene before its tag and components are added; they
        // stay on the asset and Instantiate copies them.
        field.nodePrefab = Engine.Prefab(Make("Node", null, "cell"));
        field.nodePrefab.tag = "Node";
        field.nodePrefab.AddComponent<Node>();
        field.nodePrefab.AddComponent<BoxCollider2D>();
        spawner.chips = new[] { "red", "green", "blue" }.Select(Chip).ToArray();
        spawner.figures = shapes = Shapes().ToArray();
        // Parentless spots, so the position is world; spot 0 is the left one, and Player.Offered
        // finds a shape by comparing its parent with spawnSpots[slot].
        spawner.spawnSpots = new[] { -3.5f, 0, 3.5f }.Select((x, i) => Make("Spot " + i, null, null, new Vector3(x, -9, 0)).transform).ToArray();

        var canvas = Make("Canvas").transform;

        var menu = panels.panelMenu = Make("Menu", canvas);
        var mainMenu = menu.AddComponent<MainMenu>();
        mainMenu.level = level;
        mainMenu.topScoreText = Make("Top", menu.transform).AddComponent<Text>();
        // The lambda is given the AudioSource script and passes StartGame the Animator that
        // animated: true put on the same button.
        Button<AudioSource>("Play", menu, audio => () => mainMenu.StartGame(audio.GetComponent<Animator>()), true)
            .gameObject.AddComponent<SettingSFX>();
        var mode = Button<Mode>("Mode", menu, m => m.ChangeBackground, true);
        mode.background = background;
        mode.day = Blank("day");
        mode.night = Blank("night");
        mode.dayLine = Blank("day line");
        mode.nightLine = Blank("night line");
        mode.lines = new[] { Make("Line top", canvas).AddComponent<Image>(), Make("Line bottom", canvas).AddComponent<Image>() };
        // Both triggers share one action; the Animator exists only because Button was told
        // animated, otherwise GetComponent gives null and this line throws.
        mode.GetComponent<Animator>().clips["Enable Day"] = mode.GetComponent<Animator>().clips["Enable Night"] =
            go => go.GetComponent<Mode>().SwapSprites();
        var sound = Button<SFX>("Sound", menu, sfx => sfx.ChangeSfxState, true);
        sound.sfxEnabled = Blank("sound on");
        sound.sfxDisabled = Blank("sound off");
        // The Image the two sound clips below swap between the on and off sprites.
        var soundImage = sound.gameObject.AddComponent<Image>();
        sound.GetComponent<Animator>().clips["EnableSFX"] = go => soundImage.sprite = sound.sfxEnabled;
        sound.GetComponent<Animator>().clips["DisableSFX"] = go => soundImage.sprite = sound.sfxDisabled;
        Button<Leaderboard>("Leaderboard", menu, board => board.ShowLeaderboard);
        Button<Games>("Games", menu, more => more.OpenMarketAfterDelay, true).pubUrl = "https://example.com/more-games";
        // Not animated: the click goes straight to the Game object's EventTrigger.
        Button("Start", menu, events.StartGameEvent);

        var gamePanel = panels.panelGame = Make("Game panel", canvas);
        score.currentScore = Make("Score", gamePanel.transform).AddComponent<Text>();
        score.topScore = Make("Best", gamePanel.transform).AddComponent<Text>();
        var home = Button<Home>("Home", gamePanel, h => h.LeaveAfterDelay, true);
        home.objToDisable = gamePanel;
        home.gameObject.AddComponent<BackButton>();
        Button("Give up", gamePanel, events.EndGameEvent);
        // Because the scene is still building, this only clears activeSelf, and LoadScene's
        // activation then skips the panel and its children.
        gamePanel.SetActive(false);

        var endPanel = panels.panelEndGame = Make("End panel", canvas);
        score.finalScore = Make("Final score", endPanel.transform).AddComponent<Text>();
        // Revive holds the link and Continue; Continue hides it and shows Results, which starts
        // hidden and holds Restart and Menu.
        var revive = Make("Revive", endPanel.transform);
        // The non-generic Button returns the GameObject, so the link script has no click listener
        // wired here.
        Button("Revive link", revive).AddComponent<UI_Button_GoToUrl>().targetUrl = "https://example.com/revive";
        var proceed = Button<Continue>("Continue", revive, c => c.DisableAfterDelay, true);
        proceed.objToDisable = revive;
        proceed.objToEnable = Make("Results", endPanel.transform);
        Button<Restart>("Restart", proceed.objToEnable, r => r.RestartAfterDelay, true);
        Button("Menu", proceed.objToEnable, events.LeaveGameEvent);
        proceed.objToEnable.SetActive(false);
        endPanel.SetActive(false);
    }

    /// <summary>
    /// One prefab per colour, with sprite "chip red" and so on; its Destroy trigger calls
    /// Chip.Destroy on the instance.
    /// </summary>
    static GameObject Chip(string colour)
    {
        var chip = Engine.Prefab(Make("Chip " + colour, null, "chip " + colour));
        chip.AddComponent<Chip>();
        chip.AddComponent<AudioSource>();
        chip.AddComponent<SettingSFX>();
        chip.AddComponent<Animator>().clips["Destroy"] = go => go.GetComponent<Chip>().Destroy();
        return chip;
    }

    /// <summary>
    /// One cell; lines of 2 to 5 both ways; 2×2 and 3×3 squares; 3 and 5 cell corners in four turns.
    /// </summary>
    static IEnumerable<GameObject> Shapes()
    {
        yield return Figure("One", 1, 1);
        for (int n = 2; n <= 5; n++)
        {
            yield return Figure($"Line {n} across", n, 1);
            yield return Figure($"Line {n} up", 1, n);
        }
        yield return Figure("Square 2", 2, 2);
        yield return Figure("Square 3", 3, 3);
        // With n = 2, keep for (0, 0) leaves (0,0), (0,1) and (1,0), a three-cell "Corner 3 lower
        // left"; n = 3 gives five-cell corners, for 19 shapes in all.
        foreach (int n in new[] { 2, 3 })
            foreach (var (x, y, turn) in new[] { (0, 0, "lower left"), (n - 1, 0, "lower right"), (0, n - 1, "upper left"), (n - 1, n - 1, "upper right") })
                yield return Figure($"Corner {2 * n - 1} {turn}", n, n, (cx, cy) => cx == x || cy == y);
    }

    /// <summary>
    /// The cells of a width × height box that keep gives, as offsets from its lower-left corner; a
    /// Grab scales the shape to board size and a Release back to its spawn scale.
    /// </summary>
    static GameObject Figure(string name, int width, int height, System.Func<int, int, bool> keep = null)
    {
        var go = Engine.Prefab(Make(name));
        go.tag = "Figure";
        go.AddComponent<Figure>().points = (from x in Enumerable.Range(0, width) from y in Enumerable.Range(0, height)
                                            where keep == null || keep(x, y) select new Vector2(x, y)).ToArray();
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        // Centres the box on the shape: for width 3 the offset is 1, so a size of 3 spans local x
        // -0.5 to 2.5; Player.Drag touches at position plus scale times this offset.
        box.offset = new Vector2((width - 1) / 2f, (height - 1) / 2f);
        var animator = go.AddComponent<Animator>();
        animator.clips["Grab"] = figure => figure.transform.localScale = new Vector3(1, 1, 1);
        animator.clips["Release"] = figure => figure.transform.localScale = new Vector3(.6f, .6f, 1);
        return go;
    }

    /// <summary>
    /// Returns the GameObject; the Animator is added only when animated, and only a non-null
    /// onClick is wired.
    /// </summary>
    static GameObject Button(string name, GameObject parent, UnityAction onClick = null, bool animated = false)
    {
        var go = Make(name, parent.transform);
        var button = go.AddComponent<Button>();
        if (onClick != null) button.onClick.AddListener(onClick);
        if (animated) go.AddComponent<Animator>();
        return go;
    }

    /// <summary>
    /// A button that carries the script T and calls the method that onClick picks from it.
    /// </summary>
    static T Button<T>(string name, GameObject parent, System.Func<T, UnityAction> onClick, bool animated = false)
        where T : Component, new()
    {
        var script = Button(name, parent, null, animated).AddComponent<T>();
        // The listener is built from the script just added, so onClick can bind to that instance;
        // the inner Button got no listener, so this is the only one.
        script.GetComponent<Button>().onClick.AddListener(onClick(script));
        return script;
    }

    /// <summary>
    /// The parent is set before the position, so position is a world one even under a scaled
    /// parent.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, string sprite = null, Vector3 position = default)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.position = position;
        if (sprite != null) go.AddComponent<SpriteRenderer>().sprite = Blank(sprite);
        return go;
    }

    /// <summary>
    /// Sprites carry only a name, which is what Player.PrintScreen prints.
    /// </summary>
    static Sprite Blank(string name) => new Sprite { name = name };
}
