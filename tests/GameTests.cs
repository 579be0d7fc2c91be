/*
 * Tests that play the game through text commands and check its state, its objects found by name,
 * and what it prints to the console. The constructor runs before each test. It points PlayerPrefs
 * at a fresh temp file, captures the console, fixes the platform and the random seed, and
 * registers the levels. Dispose puts the console back and deletes the file. Play, Hit and Lose
 * build on Do: Play stores the choices and starts a game, Hit returns the one object a gesture
 * adds, and Lose keeps hitting until the result shows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

// The engine stand-in is static: no test runs beside another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds its levels with the start's builders, drives them with its commands, and keeps
/// PlayerPrefs in a file of its own.
/// </summary>
public class GameTests : IDisposable
{
    /// <summary>
    /// GetTempFileName creates an empty file, so Read finds no entries until a test writes one.
    /// xUnit builds a new instance for each test, so each test gets its own file.
    /// </summary>
    private readonly string prefs = Path.GetTempFileName();
    /// <summary>
    /// Field initializers run before the constructor body, so this holds the real console before
    /// SetOut replaces it.
    /// </summary>
    private readonly TextWriter console = Console.Out;
    /// <summary>
    /// Tests search this text for lines such as "sound: smash0", "interstitial shown" and the
    /// Leaderboards and Achievements listings.
    /// </summary>
    private readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        // This has to come before any PlayerPrefs call, because FilePath reads the variable again
        // on every call.
        Environment.SetEnvironmentVariable("PLAYERPREFS", prefs);
        Console.SetOut(output);
        Application.platform = RuntimePlatform.LinuxPlayer;
        // A fixed seed makes every draw from UnityEngine.Random repeat from run to run, so counts
        // such as four tires in sixty hits stay the same.
        UnityEngine.Random.InitState(5);
        Levels.Register();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(prefs);
    }

    private static GameController Game
    {
        get { return GameController.GetInstance(); }
    }

    private static void Do(params string[] lines)
    {
        foreach (string line in lines)
        {
            Commands.Execute(line);
        }
    }

    /// <summary>
    /// An object counts as shown only while Engine.Find returns it by name.
    /// </summary>
    private static bool Shown(string name)
    {
        return Engine.Find(name) != null;
    }

    private static void Menu()
    {
        Engine.LoadLevel(0);
        Engine.Frame();
    }

    /// <summary>
    /// From the menu into a game of the stored victim, the tutorial already seen.
    /// </summary>
    private static void Play(string victim)
    {
        PlayerPrefs.SetString("selectedVictim", victim);
        // Without this flag the first click only shows the tutorial and scores nothing, as
        // TheFirstGameShowsTheTutorialUntilTappedAway checks.
        PlayerPrefs.SetString("tutorialSeen_v1.1", "true");
        Menu();
        Do("tap Play", "wait 1");
    }

    /// <summary>
    /// A hit by gesture; returns the piece that broke off, or null.
    /// </summary>
    private static GameObject Hit(string gesture)
    {
        // ToList copies the objects present now, so the Except below sees only what the gesture
        // added. SingleOrDefault gives null for no new object and throws if more than one appears.
        List<GameObject> before = Engine.Objects.ToList();
        Do(gesture, "wait 0.3");
        return Engine.Objects.Except(before).SingleOrDefault();
    }

    /// <summary>
    /// Hits without catching until the result shows, then lets the last pieces land.
    /// </summary>
    private static void Lose(string gesture)
    {
        // The cap of 30 rounds ends the loop even if Result never shows; the test's later asserts
        // then fail instead of hanging.
        for (int i = 0; i < 30 && !Shown("Result"); i++)
        {
            Do(gesture, "wait 0.6");
        }
        Do("wait 2");
    }

    private static int Damage(string victim)
    {
        return Engine.Find(victim).GetComponent<Animator>().GetInteger("damage");
    }

    /// <summary>
    /// An empty value and an unknown one ("boat") both show Car. Assert.Single with Shown as the
    /// predicate also fails if two victims are present at once.
    /// </summary>
    [Theory]
    [InlineData("", "Car")]
    [InlineData("plane", "Plane")]
    [InlineData("boat", "Car")]
    public void TheMenuShowsTheStoredVictim(string stored, string shown)
    {
        PlayerPrefs.SetString("selectedVictim", stored);
        Menu();
        Assert.Equal(shown, Assert.Single(new[] { "Car", "Bus", "Plane", "Tahir" }, Shown));
    }

    [Fact]
    public void EachTapOnOptionsCyclesTheVictimAndSavesIt()
    {
        Menu();
        // Starting from Car, each tap moves to the next victim and the fourth tap wraps back to
        // Car. The saved value is the lower-case name.
        foreach (string victim in new[] { "Bus", "Plane", "Tahir", "Car" })
        {
            Do("tap Options");
            Assert.Equal(victim, Assert.Single(new[] { "Car", "Bus", "Plane", "Tahir" }, Shown));
            Assert.Equal(victim.ToLower(), PlayerPrefs.GetString("selectedVictim"));
        }
        Assert.False(Shown("TapToChange"));
    }

    [Fact]
    public void PlayFadesIntoTheGameWithTheChosenVictim()
    {
        Menu();
        // Tapping Options first makes Bus the victim, so the game must show Bus and not Car.
        Do("tap Options", "tap Play");
        Assert.True(Shown("Pressed"));
        Assert.False(Shown("FadeToBlack"));
        // Pressed shows at once. After 0.35 s Normal and FadeToBlack show, and after 0.6 s more
        // the game scene is up.
        Do("wait 0.35");
        Assert.True(Shown("Normal"));
        Assert.True(Shown("FadeToBlack"));
        Do("wait 0.6");
        Assert.True(Shown("GameController"));
        Assert.True(Shown("Bus"));
        Assert.False(Shown("Car"));
    }

    [Fact]
    public void TheFirstGameShowsTheTutorialUntilTappedAway()
    {
        Menu();
        // This starts the game without Play, so the tutorial flag is unset and the first click
        // scores 0.
        Do("tap Play", "wait 1", "click", "wait 0.5");
        Assert.True(Shown("Tutorial"));
        Assert.Equal(0, Game.score);
        Do("tap Tutorial");
        Assert.False(Shown("Tutorial"));
        // The second game shows no tutorial, so dismissing it once is enough.
        Menu();
        Do("tap Play", "wait 1");
        Assert.False(Shown("Tutorial"));
    }

    [Theory]
    [InlineData("car", "Car")]
    [InlineData("bus", "Bus")]
    [InlineData("plane", "Plane")]
    [InlineData("tahir", "Tahir")]
    public void AClickHitsTheVictimAndBreaksOffAPiece(string victim, string name)
    {
        Play(victim);
        GameObject piece = Hit("click");
        // The pattern accepts either "sound: smash0" or "sound: smash1".
        Assert.Matches("sound: smash[01]", output.ToString());
        Assert.Equal(1, Damage(name));
        Assert.Equal(10, Game.score);
        Assert.True(Shown("Smash"));
        Assert.Matches("^" + name + "_.*\\(Clone\\)$", piece.name);
        Vector3 from = piece.transform.position;
        Do("wait 0.3");
        Assert.False(Shown("Smash"));
        // Both x and y differ after 0.3 s, so the piece has moved on both axes.
        Assert.NotEqual(from.x, piece.transform.position.x);
        Assert.NotEqual(from.y, piece.transform.position.y);
    }

    [Fact]
    public void OnAndroidADownSwipeHitsButAClickOrASidewaysSwipeDoesNot()
    {
        Application.platform = RuntimePlatform.Android;
        Play("car");
        // This is a 200-pixel drag to the right at the same height, a sideways swipe. Neither it
        // nor the click below may score on Android.
        Engine.Finger(TouchPhase.Began, new Vector2(400f, 800f));
        Engine.Finger(TouchPhase.Moved, new Vector2(600f, 800f));
        Do("wait 0.5", "click", "wait 0.5");
        Assert.Equal(0, Game.score);
        Assert.NotNull(Hit("swipe"));
        Assert.Equal(10, Game.score);
    }

    [Fact]
    public void ATappedPieceIsCaughtForAHundredAndGrowsAway()
    {
        Play("car");
        GameObject piece = Hit("click");
        float size = piece.transform.localScale.x;
        Engine.Press(piece);
        // 10 for the hit plus 100 for the catch gives 110.
        Assert.Equal(110, Game.score);
        Assert.Contains("sound: collect", output.ToString());
        Do("wait 0.05");
        Assert.True(piece.transform.localScale.x > size);
        Do("wait 0.5");
        Assert.True(piece == null);
        // A caught piece does not count as a miss.
        Assert.Equal(0, Game.missedPieces);
    }

    [Fact]
    public void AGroundedPieceIsAMissAndTheFifthShowsTheResult()
    {
        Play("car");
        GameObject piece = Hit("click");
        // After 2 s without a catch, the piece has landed and counts as the first miss.
        Do("wait 2");
        Assert.Equal(1, Game.missedPieces);
        Assert.True(Shown("Cross1"));
        Assert.False(Shown("Cross2"));
        Assert.Contains("sound: drop", output.ToString());
        Do("wait 1.5");
        Assert.True(piece == null);
        Assert.False(Shown("Result"));
        Lose("click");
        Assert.True(Shown("Cross5"));
        Assert.True(Shown("Result"));
        int score = Game.score;
        Assert.Equal(score.ToString(), Engine.Find("ScoreNow").GetComponent<TextMesh>().text);
        Assert.Equal("Best: " + score, Engine.Find("ScoreBest").GetComponent<TextMesh>().text);
        // A click after the result does not change the score.
        Do("click", "wait 0.6");
        Assert.Equal(score, Game.score);
    }

    [Fact]
    public void TheBestScoreIsKeptAcrossARestart()
    {
        Play("car");
        // The catch adds 100 without adding a miss, so this game ends above the second game, which
        // catches nothing.
        Engine.Press(Hit("click"));
        Lose("click");
        int best = Game.score;
        Play("car");
        Lose("click");
        Assert.True(Game.score < best);
        Assert.Equal("Best: " + best, Engine.Find("ScoreBest").GetComponent<TextMesh>().text);
    }

    [Fact]
    public void PlayAgainShowsAnInterstitialAndRestartsAndMenuGoesBack()
    {
        Play("car");
        Lose("click");
        // PlayAgain must clear the score, its text, the crosses, the victim's damage and the
        // result.
        Do("tap PlayAgain", "wait 0.4");
        Assert.Contains("interstitial shown", output.ToString());
        Assert.Equal(0, Game.score);
        Assert.Equal("0", Engine.Find("Score").GetComponent<TextMesh>().text);
        Assert.False(Shown("Cross1"));
        Assert.Equal(0, Damage("Car"));
        Assert.False(Shown("Result"));
        Lose("click");
        Do("tap Menu", "wait 0.4");
        Assert.True(Shown("FadeToBlack"));
        Do("wait 0.6");
        Assert.True(Shown("Options"));
    }

    [Fact]
    public void OnAndroidPlayGamesTakesTheBestAndItsAchievementAndOnADesktopNothing()
    {
        Menu();
        // The constructor set LinuxPlayer, so these taps must print nothing at all.
        Do("tap Leaderboard", "tap Achievements", "wait 0.4");
        Assert.Equal("", output.ToString());

        Application.platform = RuntimePlatform.Android;
        Play("car");
        Assert.True(Social.localUser.authenticated);
        // Catching every piece raises the score toward 3000, the lowest score that unlocks
        // ACHIEVEMENT_ID_1 in the theory at the end. The round cap ends the loop if 3000 is never
        // reached.
        for (int i = 0; i < 40 && Game.score < 3000; i++)
        {
            GameObject piece = Hit("swipe");
            if (piece != null)
            {
                Engine.Press(piece);
            }
            Do("wait 0.3");
        }
        Lose("swipe");
        int best = Game.score;
        Do("tap Menu", "wait 1", "tap Leaderboard", "tap Achievements", "wait 0.4");
        // Only the best score should appear under the leaderboard, followed by the first
        // achievement alone.
        Assert.Contains("Leaderboards:\n  LEADERBOARD_ID: " + best + "\n", output.ToString());
        Assert.Contains("Achievements:\n  ACHIEVEMENT_ID_1\n", output.ToString());
    }

    [Theory]
    [InlineData(0, 3f)]
    [InlineData(2000, 2.75f)]
    [InlineData(6000, 1.5f)]
    public void GlassPiecesShrinkAsTheScoreRises(int score, float size)
    {
        Play("car");
        Game.score = score;
        // Assert.Equal on floats is exact here, so the scale has to come out at exactly the listed
        // value.
        Assert.Equal(size, Hit("click").transform.localScale.x);
    }

    /// <summary>
    /// Past stage 4, rolls of 80 to 84 give no piece; the hit still scores. No more than four tires
    /// come off.
    /// </summary>
    [Theory]
    [InlineData("car")]
    [InlineData("bus")]
    public void AtStageFourAGapRollGivesNoPieceAndTiresStopAtFour(string victim)
    {
        Play(victim);
        // Hits that break nothing still count in hits, so the expected score is 10 per hit plus
        // 100 per catch.
        int hits = 0, caught = 0, empty = 0, tires = 0;
        for (; hits < 60; hits++)
        {
            GameObject piece = Hit("click");
            if (piece == null)
            {
                empty++;
            }
            else
            {
                tires += piece.name.Contains("Tire") ? 1 : 0;
                Engine.Press(piece);
                caught++;
            }
            Do("wait 0.3");
        }
        // No console output may contain "exception" during the sixty hits.
        Assert.DoesNotContain("exception", output.ToString());
        Assert.True(empty > 0);
        Assert.Equal(4, tires);
        Assert.Equal(10 * hits + 100 * caught, Game.score);
    }

    /// <summary>
    /// An always-authenticated platform that records the achievement ids passed to ReportProgress
    /// and ignores every other call.
    /// </summary>
    private class Recorder : ISocialPlatform, ILocalUser
    {
        public readonly List<string> unlocked = new List<string>();

        public ILocalUser localUser { get { return this; } }
        public bool authenticated { get { return true; } }
        public void Authenticate(Action<bool> callback) { }
        public void ReportScore(long score, string board, Action<bool> callback) { }
        public void ReportProgress(string id, double progress, Action<bool> callback) { unlocked.Add(id); }
        public void ShowLeaderboardUI() { }
        public void ShowAchievementsUI() { }
    }

    /// <summary>
    /// Only a new best counts, and it unlocks only the achievement of its own band.
    /// </summary>
    [Theory]
    [InlineData(0, 2990, null)]
    [InlineData(0, 3000, "ACHIEVEMENT_ID_1")]
    [InlineData(0, 9500, "ACHIEVEMENT_ID_3")]
    [InlineData(0, 15000, "ACHIEVEMENT_ID_5")]
    [InlineData(20000, 9500, null)]
    public void ANewBestUnlocksTheAchievementOfItsBand(int stored, int score, string achievement)
    {
        Application.platform = RuntimePlatform.Android;
        Play("car");
        // The stored "score" is the best so far. With 20000 stored, 9500 is no new best and
        // unlocks nothing.
        PlayerPrefs.SetInt("score", stored);
        Recorder recorder = new Recorder();
        // Set after Play, so the recorder is the active platform when AddScore runs.
        Social.Active = recorder;
        Game.AddScore(score);
        // The list must hold exactly the one id, in that order, or be empty. For 9500, that means
        // ACHIEVEMENT_ID_3 alone, not the lower bands.
        Assert.Equal(achievement == null ? new string[0] : new[] { achievement }, recorder.unlocked);
    }
}
