/*
 * Plays the game through the player's own inputs and checks what the screens, board, score, prefs
 * and sign-in service show afterwards. Most tests begin at the splash through Start. Tests where
 * being signed out matters load scene 1 directly instead. Shapes are dragged by offered slot onto
 * a board cell given as column and row. Board() lists rows top first, one character per column,
 * '#' filled and '.' empty, so index 9 is row 0; once no board exists it returns null.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The jobs of the game, played from its start as a player plays them.
/// </summary>
public class GameTests : GameTest
{
    /// <summary>
    /// Runs three seconds past the splash, so the menu is up on return; tests about the splash
    /// itself call Player.Start directly.
    /// </summary>
    static void Start()
    {
        Player.Start();
        Engine.Run(3);
    }

    /// <summary>
    /// The program ends and starts again on the same prefs file.
    /// </summary>
    void RestartProgram()
    {
        // Resetting on the same prefs file is what lets best score, theme and sound settings carry
        // over, which the fresh file each test gets would not.
        Engine.Reset(prefs);
        Start();
    }

    /// <summary>
    /// The Deal must come before Play so that even the first set is that shape; a null shape leaves
    /// the spawner's own figures.
    /// </summary>
    static void StartGame(string shape = null)
    {
        Start();
        if (shape != null) Deal(shape);
        Player.Tap("Play");
    }

    /// <summary>
    /// The next deal is three of this shape.
    /// </summary>
    static void Deal(string shape) => Object.FindObjectOfType<Spawner>().figures = new[] { Scenes.Shape(shape) };

    /// <summary>
    /// Nine 3×3 squares leave no room for another: the game ends with 81.
    /// </summary>
    static void PlayNineSquaresToGameOver()
    {
        // Deal replaces the spawner's figures with this one shape, so every later set is three 3×3
        // squares too; call it from the menu.
        Deal("Square 3");
        Player.Tap("Play");
        // Each i uses slot i%3 at column (i%3)*3 and row (i/3)*3, e.g. i=4 is slot 1 at column 3,
        // row 3. The squares tile columns and rows 0–8, leaving column 9 and row 9 empty, so no
        // line completes and no 3×3 fits what is left.
        for (int i = 0; i < 9; i++) Player.Drag(i % 3, i % 3 * 3, i / 3 * 3);
    }

    static bool Shown(string name) => GameObject.Find(name) != null;
    static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

    static string Sprite(string name)
    {
        var go = GameObject.Find(name);
        // UI draws through Image, board and shapes through SpriteRenderer; Image is tried first,
        // so an object with both reports its UI sprite.
        return (go.GetComponent<Image>()?.sprite ?? go.GetComponent<SpriteRenderer>()?.sprite).name;
    }

    /// <summary>
    /// Column c, row r sits at (c−4.5, r−4.5), so (0,0) is (−4.5,−4.5) and (9,9) is (4.5,4.5);
    /// First throws when no node is there.
    /// </summary>
    static Node Cell(int column, int row) => Object.FindObjectsOfType<Node>()
        .First(node => node.transform.position == new Vector3(column - 4.5f, row - 4.5f, 0));

    [Theory]
    [InlineData("uk-UA", "preview ru")]
    [InlineData("ru-RU", "preview ru")]
    [InlineData("en-US", "preview en")]
    public void SplashShowsThePreviewForTheLanguageForThreeSecondsThenLoadsTheGame(string culture, string preview)
    {
        var system = CultureInfo.CurrentUICulture;
        // The culture is changed only around Player.Start and restored at once, so the preview is
        // chosen at start and later tests keep the system culture.
        CultureInfo.CurrentUICulture = new CultureInfo(culture);
        Player.Start();
        CultureInfo.CurrentUICulture = system;
        Assert.Equal(preview, Sprite("Preview"));
        // 2.9 s leaves the menu hidden and the next 0.1 s brings it, pinning the splash at three
        // seconds.
        Engine.Run(2.9f);
        Assert.False(Shown("Menu"));
        Engine.Run(0.1f);
        Assert.True(Shown("Menu"));
        Assert.False(Shown("Preview"));
    }

    [Fact]
    public void SignsInOnceAtStartAndOutlivesTheSceneLoad()
    {
        Start();
        Assert.True(Social.localUser.authenticated);
        Assert.True(Shown("SignIn"));
        // Trim drops a trailing '\r', so either line ending counts; Single shows sign-in ran once,
        // not again after the scene load.
        Assert.Single(console.ToString().Split('\n'), line => line.Trim() == "Login successful!");
    }

    [Fact]
    public void MenuShowsTheBestScoreAndPlayStartsAGameAfterItsSound()
    {
        PrefsManager.TopScore = 42;
        Start();
        Assert.Equal("42", Text("Top"));
        // After 0.3 s the button's sound still plays and the menu is still up; the further 0.1 s
        // completes the switch.
        Player.Tap("Play", 0.3f);
        Assert.True(GameObject.Find("Play").GetComponent<AudioSource>().isPlaying);
        Assert.True(Shown("Menu"));
        Engine.Run(0.1f);
        Assert.False(Shown("Menu"));
        Assert.True(Shown("Game panel"));
    }

    [Fact]
    public void NewGameScoresZeroBuildsTheBoardColumnByColumnAndOffersThreeShapes()
    {
        Start();
        Player.Tap("Play", 0.7f);
        // Mid-build every row is identical and its filled part, trailing spaces trimmed, is one to
        // nine characters with no gap, so whole columns appear left to right.
        var rows = Player.Board();
        Assert.All(rows, row => Assert.Equal(rows[0], row));
        Assert.InRange(rows[0].TrimEnd().Length, 1, 9);
        Assert.DoesNotContain(' ', rows[0].TrimEnd());
        Engine.Run(0.3f);
        Assert.All(Player.Board(), row => Assert.Equal("..........", row));
        Assert.Equal("0", Text("Score"));
        // Each offered shape has one child per point, all sharing one sprite named "chip …".
        for (int slot = 0; slot < 3; slot++)
        {
            var figure = Player.Offered(slot).transform;
            var looks = Enumerable.Range(0, figure.childCount).Select(i => figure.GetChild(i).GetComponent<SpriteRenderer>().sprite.name);
            Assert.Equal(Player.Offered(slot).points.Length, looks.Count());
            Assert.Single(looks.Distinct(), look => look.StartsWith("chip "));
        }
    }

    [Fact]
    public void ADroppedShapeLandsOnEmptyCellsAndFliesBackFromAFilledCellOrOffTheBoard()
    {
        StartGame("Square 2");
        // Square 2 at column 0, row 0 fills rows 0–1, the last two board lines, and scores one
        // point per cell.
        Player.Drag(0, 0, 0);
        Assert.Equal(new[] { "##........", "##........" }, Player.Board()[8..]);
        Assert.Equal("4", Text("Score"));
        var figure = Player.Offered(1);
        var spot = figure.transform.position;
        // Slot 1 at (1,1) overlaps the filled cell (1,1); at (9,9) its 2×2 would reach column 10.
        // Either way it returns to its spot and board and score stay.
        Player.Drag(1, 1, 1);
        Assert.Equal(spot, figure.transform.position);
        Player.Drag(1, 9, 9);
        Assert.Equal(spot, figure.transform.position);
        Assert.Equal(4, string.Concat(Player.Board()).Count(cell => cell == '#'));
        Assert.Equal("4", Text("Score"));
    }

    [Fact]
    public void FullRowsAndColumnsClearWithRisingPitchAndACellInBothScoresOnce()
    {
        StartGame("Line 4 across");
        Player.Drag(0, 2, 0);
        Player.Drag(1, 6, 0);
        Deal("Line 4 up");
        Player.Drag(2, 2, 5);
        Player.Drag(0, 0, 2);
        Player.Drag(1, 0, 6);
        Deal("Corner 3 lower left");
        Player.Drag(2, 9, 2);
        // Row 0's chips at columns 2–9 and their sound sources are captured before the clearing
        // drop.
        var row = Enumerable.Range(2, 8).Select(column => Cell(column, 0).transform.GetChild(0).GetComponent<Chip>()).ToArray();
        var pitches = row.Select(chip => chip.GetComponent<AudioSource>()).ToArray();
        // The corner fills (0,0),(1,0),(0,1), completing row 0 and column 0: 27 for all placed
        // cells, plus 19 for the 10+10 cleared cells with (0,0) counted once.
        Player.Drag(0, 0, 0);
        Assert.Equal(27 + 19, int.Parse(Text("Score")));
        Assert.Equal(new[] { "..........", "..........", "..........", "..........", "..####...#",
            ".........#", ".........#", ".........#", "..........", ".........." }, Player.Board());
        // Compared with == so that a destroyed chip counts as null.
        Assert.All(row, chip => Assert.True(chip == null));
        // A sequence equal to its own distinct values sorted is strictly rising, so pitch climbs
        // from column 2 to column 9.
        Assert.Equal(pitches.Select(sound => sound.pitch).Distinct().Order(), pitches.Select(sound => sound.pitch));

        // A shape dropped on cells whose delayed clear has not yet run keeps its chips.
        Deal("Line 5 across");
        Player.Drag(1, 0, 7);
        Player.Drag(2, 3, 7);
        Player.Drag(0, 0, 0);
        Player.Drag(1, 5, 0, 0.1f);
        // The third shape's five chips are captured before it lands on columns 5–9 while those
        // cells still await their clear.
        var chips = Enumerable.Range(0, 5).Select(i => Player.Offered(2).transform.GetChild(i).gameObject).ToArray();
        Player.Drag(2, 5, 0, 0.1f);
        Engine.Run(1);
        Assert.Equal(".....#####", Player.Board()[9]);
        Assert.All(chips, chip => Assert.True(chip != null));
    }

    [Fact]
    public void ANewSetIsDealtOnlyAfterAllThreeArePlaced()
    {
        StartGame("One");
        // Single cells at columns 0 and 2 empty slots 0 and 1 without a new deal.
        Player.Drag(0, 0, 0);
        Player.Drag(1, 2, 0);
        Assert.Null(Player.Offered(0));
        Assert.Null(Player.Offered(1));
        var last = Player.Offered(2);
        Player.Drag(2, 4, 0);
        // The last figure is destroyed once placed, and only then are all three slots refilled.
        Assert.True(last == null);
        Assert.All(Enumerable.Range(0, 3), slot => Assert.NotNull(Player.Offered(slot)));
    }

    [Fact]
    public void WhenNoShapeFitsTheEndPanelShowsTheFinalScoreAndItIsReported()
    {
        Start();
        PlayNineSquaresToGameOver();
        Assert.False(Shown("Game panel"));
        Assert.Equal("81", Text("Final score"));
        // The leaderboard id gets exactly one report: the final score.
        Assert.Equal(new long[] { 81 }, Social.scores["LEADERBOARD_ID"]);
    }

    [Fact]
    public void TheBestScoreShowsInGameAndOutlastsTheProgram()
    {
        StartGame("Square 2");
        Player.Drag(0, 0, 0);
        // Best follows the in-game score at once, before the game ends.
        Assert.Equal("4", Text("Best"));
        RestartProgram();
        Assert.Equal("4", Text("Top"));
        Player.Tap("Play");
        Assert.Equal("0", Text("Score"));
        Assert.Equal("4", Text("Best"));
    }

    [Fact]
    public void AchievementsAreReportedWhileSignedInAndTheStoredBestIsAtMostTheMark()
    {
        PrefsManager.TopScore = 3000;
        Scenes.Register();
        // Loading scene 1 directly skips the splash and its sign-in, so the player starts signed
        // out.
        Engine.LoadScene(1);
        Player.Tap("Play");
        // Running totals: 1000 while signed out reports nothing; signed in, 2500 is still short;
        // reaching 5000 reports only the 5000 achievement.
        Events.AddToScore(1000);
        Assert.Empty(Social.achievements);
        Social.localUser.Authenticate(success => { });
        Events.AddToScore(1500);
        Assert.Empty(Social.achievements);
        Events.AddToScore(2500);
        Assert.Equal(new[] { "ACHIEVEMENT_ID_5000" }, Social.achievements.Keys);
    }

    [Fact]
    public void RestartFromTheEndPanelClearsTheOldGameAndStartsANewOne()
    {
        StartGame("Square 2");
        Player.Drag(0, 0, 0);
        var old = Object.FindObjectsOfType<Node>().Concat<Object>(Object.FindObjectsOfType<Figure>()).ToArray();
        Player.Tap("Give up");
        Player.Tap("Continue");
        Player.Tap("Restart");
        // == again counts destroyed objects as null.
        Assert.All(old, item => Assert.True(item == null));
        Assert.True(Shown("Game panel"));
        Assert.Equal("0", Text("Score"));
        Assert.All(Player.Board(), row => Assert.Equal("..........", row));
        Assert.All(Enumerable.Range(0, 3), slot => Assert.NotNull(Player.Offered(slot)));
    }

    [Fact]
    public void HomeLeavesForTheMenuAndTheBoardAndShapesGo()
    {
        StartGame("Square 2");
        Player.Drag(0, 0, 0);
        Player.Tap("Home");
        Assert.True(Shown("Menu"));
        Assert.False(Shown("Game panel"));
        Assert.Equal("4", Text("Top"));
        Assert.Empty(Object.FindObjectsOfType<Node>());
        Assert.Empty(Object.FindObjectsOfType<Figure>());
        Assert.Empty(Object.FindObjectsOfType<Chip>());
    }

    [Fact]
    public void TheBackKeyClicksTheButtonItSitsOn()
    {
        StartGame();
        // Escape triggers the in-game button it is attached to, which here leads back to the menu.
        Player.Escape();
        Assert.True(Shown("Menu"));
        Assert.Null(Player.Board());
    }

    [Fact]
    public void ButtonsStartEndAndLeaveTheGameThroughTheEvents()
    {
        Start();
        // Start, Give up, Continue and Menu each take one step: game panel, end panel, results,
        // menu.
        Player.Tap("Start");
        Assert.True(Shown("Game panel"));
        Assert.NotNull(Player.Board());
        Player.Tap("Give up");
        Assert.True(Shown("End panel"));
        Player.Tap("Continue");
        Player.Tap("Menu");
        Assert.True(Shown("Menu"));
        Assert.Null(Player.Board());
    }

    [Fact]
    public void TheThemeSwitchSwapsBackgroundAndLinesAndIsKept()
    {
        Start();
        Assert.Equal("day", Sprite("Background"));
        // One tap swaps background and grid-line sprites together.
        Player.Tap("Mode");
        Assert.Equal("night", Sprite("Background"));
        Assert.Equal("night line", Sprite("Line top"));
        RestartProgram();
        Assert.Equal("night", Sprite("Background"));
        Player.Tap("Mode");
        Assert.Equal("day", Sprite("Background"));
        Assert.Equal("day line", Sprite("Line bottom"));
    }

    [Fact]
    public void TheSoundSwitchMutesEverySourceAtOnceAndOnStartAndIsKept()
    {
        Start();
        Player.Tap("Sound");
        Assert.Equal("sound off", Sprite("Sound"));
        Assert.True(GameObject.Find("Play").GetComponent<AudioSource>().mute);
        Player.Tap("Play");
        // After Play, every source in the game is muted too, not just the menu's.
        Assert.All(Object.FindObjectsOfType<AudioSource>(), source => Assert.True(source.mute));
        RestartProgram();
        Engine.Frame();
        Assert.Equal("sound off", Sprite("Sound"));
        Player.Tap("Sound");
        Assert.Equal("sound on", Sprite("Sound"));
        Assert.False(GameObject.Find("Play").GetComponent<AudioSource>().mute);
    }

    [Fact]
    public void LeaderboardSignsInWhenSignedOutElseShowsTheReportedScore()
    {
        Scenes.Register();
        Engine.LoadScene(1);
        // Signed out, the Leaderboard button signs in instead of showing scores.
        Player.Tap("Leaderboard");
        Assert.True(Social.localUser.authenticated);
        PlayNineSquaresToGameOver();
        Player.Tap("Continue");
        Player.Tap("Menu");
        // Now signed in, it prints the scores ReportScore received this run.
        Player.Tap("Leaderboard");
        Assert.Contains("Leaderboard LEADERBOARD_ID: 81", console.ToString());
    }

    [Fact]
    public void MoreGamesOpensThePublishersLinkAfterItsAnimation()
    {
        Start();
        // The link opens only once 0.3 s and a further 0.1 s have passed.
        Player.Tap("Games", 0.3f);
        Assert.DoesNotContain("more-games", console.ToString());
        Engine.Run(0.1f);
        Assert.Contains("Opened link: https://example.com/more-games", console.ToString());
    }

    [Fact]
    public void TheReviveLinkOpensItsLinkAndStoresThatItWasPressed()
    {
        StartGame();
        Player.Command("tap Give up");
        Player.Command("tap Revive link");
        Assert.Contains("Opened link: https://example.com/revive", console.ToString());
        // The press is kept as int 1 under "ReviveButtonPressed".
        Assert.Equal(1, PlayerPrefs.GetInt("ReviveButtonPressed"));
    }

    [Fact]
    public void ContinueSwapsTheReviveOfferForTheResultsAfterItsAnimation()
    {
        StartGame();
        Player.Tap("Give up");
        // The revive offer stays until the 0.4 s mark, then Results replaces it.
        Player.Tap("Continue", 0.3f);
        Assert.True(Shown("Revive"));
        Engine.Run(0.1f);
        Assert.False(Shown("Revive"));
        Assert.True(Shown("Results"));
    }

    [Fact]
    public void FieldFindsSpaceUpToTheBoardsEdgesAndNoneOnAFullBoard()
    {
        StartGame();
        var field = Object.FindObjectOfType<Field>();
        var chip = Object.FindObjectOfType<Spawner>().chips[0];
        // Fits asks the field whether the shape's points have room anywhere on the board.
        bool Fits(string shape) => field.CheckForSpace(Scenes.Shape(shape).GetComponent<Figure>().points);
        foreach (var node in Object.FindObjectsOfType<Node>())
            if (node.transform.position.x < 4 || node.transform.position.y < 3) node.Fill(Object.Instantiate(chip));
        Assert.True(Fits("Line 2 up"));
        Assert.False(Fits("Line 2 across"));
        // Filling (9,8) leaves only (9,9): One fits, the vertical pair no longer; filling (9,9)
        // too leaves no room.
        Cell(9, 8).Fill(Object.Instantiate(chip));
        Assert.True(Fits("One"));
        Assert.False(Fits("Line 2 up"));
        Cell(9, 9).Fill(Object.Instantiate(chip));
        Assert.False(Fits("One"));
    }
}
