/*
 * Plays levels through Game and checks what a player sees: statues turning while a button or touch
 * is held, the beam reaching the end, and the door and completion screen. It also checks trophies
 * and stats kept across starts, the traps and enemies, pausing, timed mode, the click hint and the
 * mobile tutorial. Angles are compared through Turned, so a turn across zero degrees still reads
 * as a small step. Tests that need a random outcome reseed UnityEngine.Random and reload until the
 * seed gives it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTests
{
    static float Angle(GameObject go) => go.transform.eulerAngles.z;

    /// <summary>
    /// Gives the signed turn mapped into -180 up to 180. From 359 to 2: (-357 % 360 + 540) % 360 -
    /// 180 = 3.
    /// </summary>
    static float Turned(float from, float to) => ((to - from) % 360 + 540) % 360 - 180;

    [Fact]
    public void Job8_LevelStandsOnTheGridAndHeldStatuesTurnFasterUntilTheBeamLightsTheEnd()
    {
        Game game = new Game();
        game.PlayStageLevel("Entrance", 1);
        // The level lies on 81 tiles, turned to 0, 90, 180 and 270 degrees with all four in use.
        // The start sits at the centre of cell 1,1: -8.275 + 1.5 = -6.775 across and 4.5 - 1.5 = 3
        // up.
        SpriteRenderer[] tiles = Object.FindObjectsOfType<SpriteRenderer>().Where(r => r.name == "Tile(Clone)").ToArray();
        Assert.Equal(81, tiles.Length);
        Assert.Equal(new[] { 0, 90, 180, 270 }, tiles.Select(t => (int)System.Math.Round(t.transform.eulerAngles.z)).Distinct().OrderBy(a => a));
        Assert.True(new Vector3(-6.775f, 3, 0) == GameObject.FindGameObjectWithTag("Begin").transform.position);
        Assert.Equal("0/1", Game.Get<Text>("MirrorsUsedText").text);
        float orb = Angle(Game.Find("Orb"));
        game.Do("frames 3");
        Assert.Equal(3f, Turned(orb, Angle(Game.Find("Orb"))), 2);
        GameObject mirror = GameObject.FindGameObjectWithTag("Statue");
        float before = Angle(mirror);
        // A one-frame left-button hold turns the statue by -0.5 degree. Six right-button frames
        // give +10.5, more than six times as much, so the turn speeds up while held.
        game.Do($"hold {Game.Cell(6, 1)} 1");
        Assert.Equal(-0.5f, Turned(before, Angle(mirror)), 2);
        before = Angle(mirror);
        game.Do($"hold {Game.Cell(6, 1)} 6 1");
        Assert.Equal(10.5f, Turned(before, Angle(mirror)), 2);
        Assert.Equal("RotateStatue", Game.Get<AudioSource>("SoundManager").clip.name);
        Assert.False(Game.Get<AudioSource>("SoundManager").isPlaying);

        // The door stays grey until the beam lights the end. One frame after solving, the counter
        // reads 1/1, the orb overlay shows and the door is white.
        Assert.Equal(new Color32(200, 200, 200, 255), (Color32)Game.Get<SpriteRenderer>("StoneDoor").color);
        game.Solve((6, 1));
        game.Do("frames 1");
        Assert.Equal("1/1", Game.Get<Text>("MirrorsUsedText").text);
        Assert.NotNull(Game.Find("OrbOverlay"));
        Assert.Equal(Color.white, Game.Get<SpriteRenderer>("StoneDoor").color);
    }

    [Fact]
    public void Job8_OnMobileTouchesTurnStatuesAndTheDirectionStatueFlipsTheWay()
    {
        Game game = new Game(mobile: true);
        game.PlayStageLevel("Burial Chamber", 1);
        // On a phone the tutorial opens after about a second and pauses time, so it is closed
        // before any touch.
        game.Do("wait 1.1", "press CloseTutorial");
        GameObject mirror = Game.Find("Mirror1").transform.root.gameObject;
        float before = Angle(mirror);
        game.Do($"touch {Game.Cell(1, 2)} 1");
        Assert.Equal(-0.5f, Turned(before, Angle(mirror)), 2);
        // Touching the direction statue at 11,6 brings it near 270 degrees within 60 frames; after
        // that, the same one-frame touch on the mirror gives +0.5 instead of -0.5.
        game.Do($"touch {Game.Cell(11, 6)} 1", "frames 60");
        Assert.InRange(Angle(GameObject.FindGameObjectWithTag("Toggle")), 269.9f, 276f);
        before = Angle(mirror);
        game.Do($"touch {Game.Cell(1, 2)} 1");
        Assert.Equal(0.5f, Turned(before, Angle(mirror)), 2);
    }

    [Fact]
    public void Job9_FinishingALevelAwardsTrophiesKeptAfterARestart()
    {
        Game game = new Game();
        game.PlayStageLevel("Entrance", 1);
        game.Solve((6, 1));
        // OpenDoor returns the printed output, which carries the stat messages. One mirror used
        // once earns three trophies, and this is not the stage's last level, so no unlock screen
        // appears.
        string said = game.OpenDoor();
        Assert.Contains("Stat_LevelsCompleted is now 1", said);
        Assert.NotNull(Game.Find("NextLevelButton"));
        Assert.Equal("Trophies3", Game.Get<Image>("LevelReward").sprite.name);
        Assert.Null(Game.Find("StageUnlockedUI"));
        game.Do("press NextLevelButton");
        Assert.Equal("2", Game.Get<GameManagerScript>("GameManager").GetCurrentLevelName());

        // A second Game on the same data folder acts as a restart: the title screen reads the
        // saved progress back.
        new Game(dataPath: game.DataPath).Do("scene TitleScreen");
        Assert.Equal(3, Game.Get<LevelManager>("AudioManager").stages[0].levels[0].TrophiesAwarded);
    }

    [Fact]
    public void Job9_LastLevelOfTheNewestStageUnlocksTheNextStage()
    {
        Game game = new Game();
        game.PlayStageLevel("Entrance", 1);
        // Entrance's second level is its last level and the newest open stage. Finishing it shows
        // the stage-unlock image instead of a next-level button, and Return leads to a stage list
        // with Gallery.
        game.Do("scene LevelSelection", "press NextButton", "press PlayButton");
        game.Solve((5, 0), (5, 5));
        string said = game.OpenDoor();
        Assert.Contains("Achievement_StageCompleted_ENTRANCE unlocked", said);
        Assert.Null(Game.Find("NextLevelButton"));
        Assert.Equal("StageUnlocked0", Game.Get<Image>("StageUnlockedImage").sprite.name);
        game.Do("press ReturnButton");
        Assert.NotNull(Game.Find("Gallery"));
    }

    [Fact]
    public void Job9_OnMobileATapOnTheDoorFinishesASolvedLevel()
    {
        Game game = new Game(mobile: true);
        game.PlayStageLevel("Entrance", 1);
        // The tutorial's second screen appears 0.6 s after Continue, and Close clears it before
        // solving.
        game.Do("wait 1.1", "press ContinueTutorial", "wait 0.6", "press CloseTutorial");
        game.Solve((6, 1));
        game.Do("touch 9.35 0 1", "wait 6");
        Assert.NotNull(Game.Find("CompletedLevelUI"));
    }

    [Fact]
    public void Job10_CursedMirrorsTurnWithATurnedMirror()
    {
        Game game = new Game();
        game.PlayStageLevel("Gallery", 1);
        GameObject cursed = GameObject.FindGameObjectWithTag("Cursed");
        float before = Angle(cursed);
        // Ten frames held on Gallery's mirror at 1,1 also turn the cursed mirror.
        game.Do($"hold {Game.Cell(1, 1)} 10");
        Assert.NotEqual(before, Angle(cursed));
    }

    [Fact]
    public void Job10_IceTrapLitThroughAMirrorFiresAndFreezesItUnlessClicked()
    {
        Game game = new Game();
        game.PlayStageLevel("Antechamber", 1);
        // The emitter at 0,3 aims at the mirror at 5,3, and that mirror aims at the trap at 5,6,
        // so the trap is lit only through the mirror.
        Assert.True(game.AimAt(Game.Cell(0, 3), 1, (5, 3)));
        Assert.True(game.AimAt(Game.Cell(5, 3), 2, (5, 6)));
        // With the trap clicked, three seconds later a shard exists but no ice block has formed.
        game.Do($"hold {Game.Cell(5, 3)} 12", $"click {Game.Cell(5, 6)}", "wait 3");
        Assert.NotNull(Game.Find("IceShard"));
        Assert.Null(Game.Find("IceBlock(Clone)"));

        // When the trap is lit again and not clicked, it fires: the shard is gone, a block stands,
        // and the mirror ignores a hold.
        Assert.True(game.AimAt(Game.Cell(5, 3), 2, (5, 6)));
        game.Do("wait 3");
        Assert.Null(Game.Find("IceShard"));
        Assert.NotNull(Game.Find("IceBlock(Clone)"));
        GameObject mirror = GameObject.FindGameObjectWithTag("Statue");
        float before = Angle(mirror);
        game.Do($"hold {Game.Cell(5, 3)} 10");
        Assert.Equal(before, Angle(mirror));
    }

    [Fact]
    public void Job10_MummyRisesAndClicksDestroyIt()
    {
        Game game = new Game();
        game.PlayStageLevel("Treasury", 1);
        MummyMoveScript mummy = Object.FindObjectsOfType<MummyMoveScript>().Single();
        // The mummy's move script starts disabled. Single frames are stepped, up to 700, until the
        // script is enabled, and one more frame passes before clicking.
        for (int i = 0; i < 700 && !mummy.enabled; i++) game.Do("frames 1");
        Assert.True(mummy.enabled);
        game.Do("frames 1");
        // The position is read again for each click because the mummy moves. Two clicks leave it
        // standing; the third destroys it and leaves three rags.
        string said = game.Do($"click {Game.At(mummy.transform.position)}", $"click {Game.At(mummy.transform.position)}");
        Assert.NotNull(GameObject.FindGameObjectWithTag("Mummy"));
        said += game.Do($"click {Game.At(mummy.transform.position)}");
        Assert.Null(GameObject.FindGameObjectWithTag("Mummy"));
        Assert.Equal(3, Object.FindObjectsOfType<SpriteRenderer>().Count(r => r.name == "Rags(Clone)"));
        Assert.Contains("Stat_MummiesDestroyed is now 1", said);
    }

    [Fact]
    public void Job10_MummyWrapsAStatueThatNoLongerTurnsAndCompletionSaysSo()
    {
        Game game = new Game();
        game.PlayStageLevel("Treasury", 1);
        game.Solve((2, 2));
        // After solving, the mummy gets up to 40 seconds to reach and wrap the statue. The wrapped
        // statue then ignores a hold, and completion unlocks the matching achievement.
        for (int i = 0; i < 40 && GameObject.FindGameObjectWithTag("Mummy") != null; i++) game.Do("wait 1");
        Assert.NotNull(Game.Find("Cobwebs(Clone)"));
        GameObject mirror = GameObject.FindGameObjectWithTag("Statue");
        float before = Angle(mirror);
        game.Do($"hold {Game.Cell(2, 2)} 10");
        Assert.Equal(before, Angle(mirror));
        Assert.Contains("Achievement_WrappedStatue unlocked", game.OpenDoor());
    }

    [Fact]
    public void Job10_ScarabsRoamAndAreSquashedByAClick()
    {
        Game game = new Game();
        GameObject scarab = null;
        // A scarab may not appear, so the level is reloaded with seeds 1, 2 and onward, each set
        // just before the scene loads, until one does.
        for (int seed = 1; scarab == null; seed++)
        {
            game.PlayStageLevel("Entrance", 1);
            Random.InitState(seed);
            game.Do("scene GameScene");
            scarab = Object.FindObjectsOfType<ScarabRoamingScript>().Select(s => s.gameObject).FirstOrDefault();
        }
        Vector3 start = scarab.transform.position;
        game.Do("wait 5");
        Assert.NotEqual(start, scarab.transform.position);
        // A click hits whatever collider is at the point. Frames are stepped until a zero-length
        // raycast there finds the scarab itself, and Unity's == then reports the destroyed scarab
        // as null.
        for (int i = 0; i < 600 && Physics2D.Raycast(scarab.transform.position, Vector2.zero).collider.gameObject != scarab; i++) game.Do("frames 1");
        string said = game.Do($"click {Game.At(scarab.transform.position)}");
        Assert.True(scarab == null);
        Assert.NotNull(Game.Find("ScarabBlood(Clone)"));
        Assert.Contains("Stat_ScarabsKilled is now 1", said);
    }

    [Fact]
    public void Job11_PauseStopsTimeContinueResumesMainMenuGoesToTheTitle()
    {
        Game game = new Game();
        game.PlayStageLevel("Entrance", 1);
        game.Do("press PauseButton");
        Assert.NotNull(Game.Find("PauseScreen"));
        // Pausing sets the time scale to 0 and Continue sets it back to 1. Leaving for the main
        // menu must also restore it and clear the stage.
        Assert.Equal(0f, Time.timeScale);
        game.Do("press ContinueButton");
        Assert.Null(Game.Find("PauseScreen"));
        Assert.Equal(1f, Time.timeScale);
        game.Do("press PauseButton", "press MainMenuButton");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(Game.Get<LevelManager>("AudioManager").currentStage);
        Assert.Equal("TitleScreen", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void Job12_TimedModeAddsBonusTimeForEachTombAndEndsWithTheCount()
    {
        Game game = new Game();
        StartTimedOnStage1Level1(game);
        game.Do("wait 1.5");
        Assert.Equal("58", Game.Get<Text>("TimeRemainingText").text);
        GameManagerScript manager = Game.Get<GameManagerScript>("GameManager");
        game.Solve((6, 1));
        TimeManagerScript time = Game.Get<TimeManagerScript>("TimeManager");
        float left = time.GetRemainingTime();
        int reflections = Game.Beam.GetReflectionCount();
        // The tomb bonus is 2 per reflection, 5 more when the reflections equal the mirror count,
        // and 10 on top. Entrance 1 solved off its one mirror gives 2 + 5 + 10 = 17. The range
        // lets the 3.1 s wait cost up to 0.1 s more.
        float bonus = reflections * 2 + (reflections == manager.GetMirrorCount() ? 5 : 0) + 10;
        string said = game.Do("click 9.35 0", "wait 3.1");
        Assert.InRange(time.GetRemainingTime(), left - 3.2f + bonus, left - 3.1f + bonus);
        Assert.Equal(1, time.GetTombCount());
        Assert.Contains("Stat_TimedModeLevels is now 1", said);
        Assert.NotNull(Game.Find("TimedModeUI(Clone)"));
        // The pause screen's main menu ends the run's clock, as the end screen does.
        game.Do("press PauseButton", "press MainMenuButton");
        Assert.Null(Game.Find("TimeManager"));

        StartTimedOnStage1Level1(game);
        game.Solve((6, 1));
        // Waiting 120 s runs the clock out: the end screen shows one tomb and the clock object is
        // gone. Replay starts a new clock with no tombs.
        game.Do("click 9.35 0", "wait 120");
        Assert.Equal("1", Game.Get<Text>("TombText").text);
        Assert.Null(Game.Find("TimeManager"));
        game.Do("press ReplayButton", "wait 0.5");
        Assert.Equal("59", Game.Get<Text>("TimeRemainingText").text);
        Assert.Equal(0, Game.Get<TimeManagerScript>("TimeManager").GetTombCount());
    }

    /// <summary>Starts timed mode with a seed that makes the first random level stage 1's first.</summary>
    static void StartTimedOnStage1Level1(Game game)
    {
        // seed == 1 makes the first pass press TimeAttack before the GameManager's level is read.
        // Later passes reload the title and reseed until stage 0's level "1" is picked.
        for (int seed = 1; seed == 1 || Game.Get<GameManagerScript>("GameManager").GetCurrentLevelName() != "1" || Game.Get<GameManagerScript>("GameManager").GetCurrentStage() != 0; seed++)
        {
            game.Do("scene TitleScreen");
            Random.InitState(seed);
            game.Do("press TimeAttack");
        }
    }

    [Fact]
    public void Job16_DesktopClickHintChangesOnALeftClickAndGoesOnARightClick()
    {
        Game game = new Game();
        game.PlayStageLevel("Entrance", 1);
        Assert.Equal("LeftClickHint", Game.Get<SpriteRenderer>("ClickHint").sprite.name);
        // A left click switches the hint to the right-click picture, and a right click removes it.
        // The hint also stays away on the next level.
        game.Do($"click {Game.Cell(6, 1)}");
        Assert.Equal("RightClickHint", Game.Get<SpriteRenderer>("ClickHint").sprite.name);
        game.Do($"click {Game.Cell(6, 1)} 1");
        Assert.Null(Game.Find("ClickHint"));
        game.Do("scene LevelSelection", "press NextButton", "press PlayButton");
        Assert.Null(Game.Find("ClickHint"));
    }

    [Fact]
    public void Job16_MobileTutorialPausesShowsItsScreensAndResumesOnClose()
    {
        Game game = new Game(mobile: true);
        game.PlayStageLevel("Entrance", 1);
        // The tutorial is absent at 0.9 s and present at 1.1 s, and it holds time at 0 through
        // both screens until Close. Antechamber's first level shows a second tutorial.
        game.Do("wait 0.9");
        Assert.Null(Game.Find("Tutorial1Canvas1"));
        game.Do("wait 0.2");
        Assert.NotNull(Game.Find("Tutorial1Canvas1"));
        Assert.Equal(0f, Time.timeScale);
        game.Do("press ContinueTutorial", "wait 0.6");
        Assert.NotNull(Game.Find("Tutorial1Canvas2"));
        Assert.Equal(0f, Time.timeScale);
        game.Do("press CloseTutorial");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(Game.Find("MobileTutorial"));

        game.PlayStageLevel("Antechamber", 1);
        game.Do("wait 1.1");
        Assert.NotNull(Game.Find("Tutorial2Canvas"));
    }

    [Fact]
    public void Job17_StatsAndAchievementsAreKeptAcrossStarts()
    {
        Game game = new Game();
        game.Do("scene TitleScreen", "press LevelCreator");
        // Each press of LevelCreator adds one to the stat, so a second start reports 2 only if the
        // first start's count was saved.
        Assert.Contains("Stat_LevelsCreated is now 2", new Game(dataPath: game.DataPath).Do("scene TitleScreen", "press LevelCreator"));
        StatsAndAchievements stats = Game.Get<StatsAndAchievements>("SteamManager");
        // Setting 4 and then 2 keeps 4, since the lower value does not replace the higher one. A
        // later start still finds it and the achievement flag in the prefs.
        stats.SetTimedModeLevels(4);
        stats.SetTimedModeLevels(2);
        stats.SurpassRequirement();
        new Game(dataPath: game.DataPath);
        Assert.Equal(4, PlayerPrefs.GetInt("Stat_TimedModeLevels"));
        Assert.Equal(1, PlayerPrefs.GetInt("Achievement_SurpassRequirement"));
    }
}
