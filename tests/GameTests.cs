// One test a job, through play/'s scenes and the stand-in's frames.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.iOS;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Tests share static state (the engine's object list, PlayerPrefs, Time.timeScale, the console and
/// the notification list), so the assembly attribute above runs them one at a time; the constructor
/// resets most of that state before each test.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Captures everything written to the console, so tests can check printed lines such as the ad,
    /// audio and "[iOS] icon badge" messages.
    /// </summary>
    private readonly StringWriter Log = new();

    /// <summary>
    /// xUnit builds a new instance for each test, so this reset runs before every test.
    /// </summary>
    public GameTests()
    {
        Engine.All.ToList().ForEach(UnityEngine.Object.Destroy);
        PlayerPrefs.DeleteAll();
        // Reset here because the pause test sets timeScale to 0, and any test that stops mid-pause
        // would leave scaled time frozen for the next one.
        Time.timeScale = 1;
        Console.SetOut(Log);
    }

    /// <summary>
    /// Hands each command line to Host.Do in the given order.
    /// </summary>
    private static void Run(params string[] lines) => Array.ForEach(lines, Host.Do);
    /// <summary>
    /// First throws if no object has the name; if several share it, the first in Engine.All wins.
    /// </summary>
    private static GameObject O(string name) => Engine.All.First(o => o.name == name);
    private static T C<T>(string name) => O(name).GetComponent<T>();
    private static Vector3 At(string name) => O(name).transform.position;
    /// <summary>
    /// Steps one frame at a time for at most 600 frames, so a panel that never opens fails the
    /// assertion instead of looping forever.
    /// </summary>
    private static void Until(string name)
    {
        for (int i = 0; i < 600 && !O(name).activeSelf; i++) Run("frames 1");
        Assert.True(O(name).activeSelf);
    }

    private static GameManager Game => Singleton<GameManager>.Instance;

    [Fact]
    public void TitleShowsSavedSoundSpriteBgmAndAds()
    {
        // The pref is set before the load so the title scene starts with the sound already off.
        Run("pref AudioVolume 0", "load Title", "frames 1");
        Assert.Equal("AudioOff", C<Image>("BtnAudio").sprite.name);
        Assert.Contains("play BGM0, loop False, volume 0", Log.ToString());
        Assert.Contains("banner at Bottom shown", Log.ToString());
        Assert.Contains("interstitial shown", Log.ToString());
    }

    [Fact]
    public void SoundButtonFlipsSavesAndMutes()
    {
        // The default of 9 tells an unset pref apart from the 0 and 1 a click should save.
        string Sound() => $"{PlayerPrefs.GetFloat("AudioVolume", 9)} {C<Image>("BtnAudio").sprite.name} {C<AudioSource>("AudioManager").volume}";
        Run("load Title", "frames 1", "click BtnAudio");
        Assert.Equal("0 AudioOff 0", Sound());
        Run("click BtnAudio");
        Assert.Equal("1 AudioOn 1", Sound());
    }

    [Fact]
    public void StageSetUpFromSceneName()
    {
        Run("pref BestPos1 12", "load Stage1", "frames 2");
        Assert.Equal((1, 1), (Game.StageNum, Game.PlayCnt));
        Assert.Equal(Common.STAGE.BG_COLOR[0], C<Camera>("MainCamera").backgroundColor);
        Assert.True(O("HowToPlayPanel").activeSelf);
        Assert.Equal("0%/100%", C<Text>("RateTxt").text);
        Assert.Equal(new Vector3(12, -4), At("BestFlag(Clone)"));
        // Removing the GameManager by hand makes Stage12 start without the one set up for Stage1.
        UnityEngine.Object.Destroy(O("GameManager"));
        Run("load Stage12", "frames 1");
        Assert.Equal(12, Game.StageNum);
        Assert.Equal(Common.STAGE.BG_COLOR[3], C<Camera>("MainCamera").backgroundColor);
        Assert.False(O("HowToPlayPanel").activeSelf);
    }

    [Fact]
    public void PlayerRunsCameraLeadsBackgroundsLoopTapJumps()
    {
        Run("load Stage2", "put LandRenga 0 -1 200 2", "frames 250");
        var x = At("Player").x;
        Assert.InRange(x, 28, 30);
        // Example: x = 29 gives (29 + 4) / 42.9 * 100 = 76.9, which rounds to "77%/100%".
        Assert.Equal(Mathf.RoundToInt((x + 4) / 42.9f * 100) + "%/100%", C<Text>("RateTxt").text);
        Assert.InRange(At("MainCamera").x - x, 3.8f, 4);
        Assert.InRange(O("Bg1").transform.localPosition.x, 3000, 3960);
        Assert.Equal(-0.5f, At("Player").y);
        Run("tap", "frames 10");
        Assert.True(At("Player").y > 1);
    }

    [Fact]
    public void PauseStopsAndResumesButNotOnceStopped()
    {
        Run("load Stage2", "put LandRenga 0 -1 40 2", "frames 30", "click BtnPause", "frames 30");
        // The player's x is saved while paused, so the later check shows that resuming lets it
        // move on.
        Assert.Equal((0f, true), (Time.timeScale, O("PauseBg").activeSelf));
        var x = At("Player").x;
        Run("click BtnPause", "frames 30");
        Assert.Equal((1f, false), (Time.timeScale, O("PauseBg").activeSelf));
        Assert.True(At("Player").x > x);
        Run("load Stage2", "frames 60", "click BtnPause");
        Assert.Equal((1f, false), (Time.timeScale, O("PauseBg").activeSelf));
    }

    [Fact]
    public void GameOverPanelByPlayCountAndBestSaved()
    {
        // Each Run of these commands reloads Stage2, so the three runs below replay the same trap.
        var trapStage = new[] { "load Stage2", "put LandRenga 0 -1 40 2", "put TrapPin 5 -0.5" };
        Run(trapStage);
        Until("GameOverPanel");
        // The saved best is the spot where the player stopped.
        Assert.Equal(PlayerPrefs.GetFloat("BestPos2", 0), At("Player").x);
        Assert.True(At("Player").x > 3);
        Assert.Equal(C<Text>("RateTxt").text.Replace("/100%", ""), C<Text>("StageRateTxt").text);
        Assert.Contains("medium rectangle at Center shown", Log.ToString());
        // With PlayCnt forced to 2, retry and the rectangle ad panel start off and turn on 25
        // frames later; one more run then shows the skip panel in place of the game-over panel.
        Game.PlayCnt = 2;
        Run(trapStage);
        Until("GameOverPanel");
        Assert.False(C<Button>("BtnRetry").interactable || O("RectangleADPanel").activeSelf);
        Run("frames 25");
        Assert.True(C<Button>("BtnRetry").interactable && O("RectangleADPanel").activeSelf);
        Run(trapStage);
        Until("GameSkipPanel");
        Assert.False(O("GameOverPanel").activeSelf);
    }

    [Fact]
    public void ClearShowsStageStarsAndResetsCount()
    {
        Run("load Stage2", "put LandRenga 20 -1 80 2", "frames 340");
        Assert.True(O("GameClearPanel").activeSelf);
        Assert.Equal(("Stage2", 0), (C<Text>("StageNumTxt").text, Game.PlayCnt));
        Run("frames 20");
        Assert.Equal(new Vector3(4, 4, 1), O("Star1").transform.localScale);
        // The third argument is xUnit's precision in decimal places.
        Assert.Equal(10, At("Star1").x - At("Star6").x, 3);
        Assert.Contains("interstitial shown", Log.ToString());
    }

    [Fact]
    public void TrapsMoveOnlyOnceDrawn()
    {
        Run("load Stage2", "put LandRenga 0 -1 40 2", "put TrapRocketPrefab 24 3", "put TrapMovePinPrefab 5 3",
            "put TrapSawPrefab 8 3", "put MoveTubePrefab -7 -5", "put TrapPin 5 -0.5", "frames 11");
        Assert.Equal(24, At("TrapRocketPrefab").x);
        Assert.Equal(3.5f, At("TrapMovePinPrefab").y, 2);
        // eulerAngles lies in 0 to 360, so a turn of -200/6 (about -33.33 degrees) reads as about
        // 326.67.
        Assert.Equal(360 - 200 / 6f, O("TrapSawPrefab").transform.rotation.eulerAngles.z, 2);
        // The query is lazy: its six "frames 6" runs (36 frames) happen only when
        // Distinct().Count() walks it on the next line.
        var sprites = Enumerable.Range(0, 6).Select(i => { Run("frames 6"); return C<SpriteRenderer>("TrapMovePinPrefab").sprite.name; });
        Assert.Equal(2, sprites.Distinct().Count());
        Run("frames 100");
        Assert.Equal(5, At("MoveTubePrefab").y, 3);
        // After those frames and 100 more, the rocket has started to move left of where it was
        // put.
        Assert.True(At("TrapRocketPrefab").x < 24);
        Assert.NotNull(C<SpriteRenderer>("TrapRocketPrefab").sprite);
        Assert.Equal("TrapPin0", C<SpriteRenderer>("TrapPin").sprite.name);
    }

    [Fact]
    public void PiecesSizedFromScale()
    {
        // No scene is loaded, so only these pieces exist; each put gives a name, position and
        // scale.
        Run("put LandEarth 0 0 21 21", "put LandRenga 0 0 3 2", "put TrapPin 0 0 3 1");
        Assert.Equal(new Vector2(2, 1), C<SpriteRenderer>("LandGrass").size);
        Assert.Equal(new Vector2(2, 2), C<SpriteRenderer>("LandSoil").size);
        Assert.Equal((new Vector2(2, 3), new Vector2(0, -1)), (C<BoxCollider2D>("LandEarth").size, C<BoxCollider2D>("LandEarth").offset));
        Assert.Equal((new Vector2(3, 2), new Vector2(0, -1)), (C<BoxCollider2D>("LandRenga").size, C<BoxCollider2D>("LandRenga").offset));
        Assert.Equal((2f, -0.75f), (C<SpriteRenderer>("TrapPin").size.x, C<PolygonCollider2D>("TrapPin").points[0].x));
    }

    [Fact]
    public void SuspendSchedulesReminderResumeCancels()
    {
        Run("load Title", "frames 1", "suspend");
        // Single fails unless exactly one notification is scheduled.
        var reminder = NotificationServices.scheduledLocalNotifications.Single();
        // The lower bound leaves room for the time the test takes between scheduling and this
        // check.
        Assert.InRange((reminder.fireDate - DateTime.Now).TotalHours, 23.9, 24);
        Assert.Equal(1, reminder.applicationIconBadgeNumber);
        Run("resume");
        Assert.Empty(NotificationServices.scheduledLocalNotifications);
        Assert.Contains("icon badge 0", Log.ToString());
    }
}
