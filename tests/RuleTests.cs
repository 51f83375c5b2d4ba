/*
 * Checks the LevelManager rules behind the menus: loading stages and user levels, saving and
 * finding levels, stepping between levels, unlocking stages, random picks for timed mode, and
 * trophies. The later tests play whole levels, built-in or made in the creator, to check when a
 * beam counts as finishing. Levels finds the AudioManager again on each use, so it always follows
 * the Game a test started last.
 */
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RuleTests
{
    static LevelManager Levels => Game.Get<LevelManager>("AudioManager");

    [Fact]
    public void StagesLoadSortedWithTheLastLevelMarkedAndUserLevelsBeside()
    {
        Game game = new Game();
        // Zed is saved from the creator, so it must go into userLevels and leave the five stages
        // alone. Each stage lists its levels sorted by name, with only the last one flagged.
        game.Create("Zed", ("StartPointButton", 0, 0), ("EndPointButton", 5, 5), ("RotatingMirrorButton", 5, 0));
        game.Do("press SaveButton", "scene TitleScreen");
        Assert.Equal(new[] { "ENTRANCE", "GALLERY", "ANTECHAMBER", "TREASURY", "BURIAL CHAMBER" }, Levels.stages.Select(s => s.name));
        Assert.Equal(new[] { 2, 1, 2, 1, 1 }, Levels.stages.Select(s => s.levels.Count));
        Assert.All(Levels.stages, s => Assert.Equal(s.levels.Select(l => l.name).OrderBy(n => n), s.levels.Select(l => l.name)));
        Assert.All(Levels.stages, s => Assert.Equal(new[] { s.levels.Last() }, s.levels.Where(l => l.isLastLevelInStage)));
        Assert.Equal("Zed", Assert.Single(Levels.userLevels).name);
    }

    [Fact]
    public void LevelFactoryRoundTripKeepsEveryObjectTypeWithItsTypeName()
    {
        Game game = new Game();
        game.Do("scene TitleScreen");
        Level level = new Level { name = "Round", fileName = "Round.txt" };
        level.AddObject(new StartPoint(0, 0, Quaternion.identity));
        level.AddObject(new EndPoint(1, 0, Quaternion.identity));
        level.AddObject(new Mirror(2, 0, Quaternion.identity));
        level.AddObject(new BasicMirror(3, 0, Quaternion.identity));
        level.AddObject(new CursedMirror(4, 0, Quaternion.identity));
        level.AddObject(new Pillar(5, 0, Quaternion.identity));
        level.AddObject(new IceTrap(6, 0, Quaternion.identity));
        level.AddObject(new Sarcophagus(7, 0, Quaternion.Euler(90, 0, 0)));
        level.AddObject(new DirectionControlStatue(8, 1, Quaternion.identity));
        // Saved with no stage, the level is written as JSON under UserLevels with $type names.
        // This lets each object come back as its own subclass and each rotation as a Quaternion.
        LevelFactory.SaveLevel(ref level, null);
        string text = File.ReadAllText(Path.Combine(game.DataPath, "UserLevels", "Round.txt"));
        Assert.Contains("\"$type\": \"CursedMirror, Assembly-CSharp\"", text);
        Assert.Contains("\"$type\": \"UnityEngine.Quaternion, UnityEngine\"", text);

        Levels.LoadAll();
        Level loaded = Levels.GetLevel("Round");
        Assert.Equal(level.persistentObjects.Select(o => (o.GetType(), o.x, o.y)), loaded.persistentObjects.Select(o => (o.GetType(), o.x, o.y)));
        // Euler(90, 0, 0) has x = sin(45°) ≈ 0.70711, so this checks that the rotation survives
        // the round trip; the loaded level has no trophies.
        Assert.Equal(0.70711f, loaded.persistentObjects.OfType<Sarcophagus>().Single().rotation.x, 4);
        Assert.Equal(0, loaded.TrophiesAwarded);

        Level builtIn = new Level { name = "9", isBuiltInLevel = true, stageName = "ENTRANCE" };
        LevelFactory.SaveLevel(ref builtIn, Levels.stages[0]);
        Assert.Equal(string.Empty, builtIn.fileName);
    }

    [Fact]
    public void GetLevelLooksInTheCurrentStageOnlyElseInStagesThenUserLevels()
    {
        Game game = new Game();
        game.Do("scene TitleScreen");
        // With no current stage, names are searched stage by stage, so "1" and "2" both come from
        // Entrance, the first. Once Gallery is current, only Gallery is searched, so GetLevel and
        // ChangeLevel give null for "2".
        Assert.Equal("ENTRANCE", Levels.GetLevel("1").stageName);
        Assert.Equal("ENTRANCE", Levels.GetLevel("2").stageName);
        Levels.currentStage = Levels.GetStage("GALLERY");
        Assert.Equal("GALLERY", Levels.GetLevel("1").stageName);
        Assert.Null(Levels.GetLevel("2"));
        Assert.Null(Levels.ChangeLevel("2"));
        // Stage numbers count from 0 in load order.
        Assert.Equal(1, Levels.GetStageAsNumber("GALLERY"));
        Assert.Equal(4, Levels.GetStageAsNumber("BURIAL CHAMBER"));
    }

    [Fact]
    public void NextAndPreviousStopAtTheEndsOfTheList()
    {
        Game game = new Game();
        game.Do("scene TitleScreen");
        bool first = false, last = false;
        Assert.Null(Levels.GetNextLevel(ref first, ref last));
        Levels.currentStage = Levels.GetStage("ANTECHAMBER");
        Levels.ChangeLevel("1");
        Assert.Null(Levels.GetPreviousLevel(ref first, ref last));
        // Antechamber has two levels. From 1 there is no previous, and next is 2 with last set;
        // from 2 there is no next, and previous is 1 with first set.
        Assert.Equal("2", Levels.GetNextLevel(ref first, ref last).name);
        Assert.True(last);
        Assert.False(first);
        Levels.ChangeLevel("2");
        Assert.Null(Levels.GetNextLevel(ref first, ref last));
        Assert.Equal("1", Levels.GetPreviousLevel(ref first, ref last).name);
        Assert.True(first);
    }

    [Fact]
    public void StagesUnlockedCountsFinishedStagesUpToFive()
    {
        Game game = new Game();
        game.Do("scene TitleScreen");
        // One stage is open at the start, plus one per finished stage, capped at five. Finishing
        // Gallery's only level gives 2 though Entrance is unfinished, and finishing all five
        // stages gives 5.
        Assert.Equal(1, Levels.CheckStagesUnlocked());
        Levels.currentStage = Levels.stages[1];
        Levels.ChangeLevel("1");
        Levels.AssignCurrentLevelReward(2);
        Assert.Equal(2, Levels.CheckStagesUnlocked());
        Game.UnlockStages();
        Assert.Equal(5, Levels.CheckStagesUnlocked());
    }

    [Fact]
    public void TimedModePicksUserLevelsOnlyWhenThereAreAny()
    {
        Game game = new Game();
        game.Do("scene TitleScreen");
        // With no user levels, all 300 random picks are built in; once a user level is saved, it
        // turns up among 300 picks.
        Assert.DoesNotContain(Enumerable.Range(0, 300).Select(_ => Levels.PickRandomLevel()), l => !l.isBuiltInLevel);
        game.Create("Mine", ("StartPointButton", 0, 0), ("EndPointButton", 5, 5), ("RotatingMirrorButton", 5, 0));
        game.Do("press SaveButton");
        Assert.Contains(Enumerable.Range(0, 300).Select(_ => Levels.PickRandomLevel()), l => l.name == "Mine");
    }

    [Theory]
    [InlineData(3, "Trophies1")]
    [InlineData(2, "Trophies2")]
    public void TrophiesFollowReflectionsPerMirror(int mirrors, string trophies)
    {
        Game game = new Game();
        (string, int, int)[] objects = { ("StartPointButton", 0, 0), ("EndPointButton", 5, 5), ("RotatingMirrorButton", 5, 0), ("RotatingMirrorButton", 10, 6), ("BasicMirrorButton", 11, 6) };
        // Take(2 + mirrors) keeps the start, the end and the first mirrors: 3 adds both turning
        // mirrors and the fixed one, and 2 adds only the turning ones. One reflection out of three
        // mirrors gives one trophy; out of two mirrors it gives two.
        game.Create("Tiers", objects.Take(2 + mirrors).ToArray());
        game.Do("press SaveButton", "press MainMenuButton", "press PlayLevels", "press PlayButton");
        game.Solve((5, 0));
        string said = game.OpenDoor();
        Assert.Equal(trophies, Game.Get<Image>("LevelReward").sprite.name);
        // The character at index 8 is the digit after "Trophies": "Trophies2"[8] - '0' = 2.
        Assert.Equal(trophies[8] - '0', Levels.GetLevel("Tiers").TrophiesAwarded);
        Assert.DoesNotContain("SurpassRequirement", said);
    }

    [Fact]
    public void AStraightBeamOntoTheEndDoesNotFinish()
    {
        Game game = new Game();
        game.Create("Straight", ("StartPointButton", 0, 0), ("EndPointButton", 6, 0), ("RotatingMirrorButton", 0, 6));
        game.Do("press SaveButton", "press MainMenuButton", "press PlayLevels", "press PlayButton");
        Vector2 end = GameObject.FindGameObjectWithTag("End").transform.position;
        // With no mirror between them, the beam reaches the end as just two points, stopping
        // within 0.6 of it.
        Assert.True(game.AimAt(Game.Cell(0, 0), 1, end, () => Game.BeamPoints.Length == 2 && Vector2.Distance(Game.BeamPoints.Last(), end) < 0.6f));
        game.Do("frames 1");
        Assert.Equal(0, Game.Beam.GetReflectionCount());
        Assert.False(Game.Beam.CanFinishLevel());
        Assert.Null(Game.Find("OrbOverlay"));
        // Zero reflections do not count, so there is no overlay and the door click brings no
        // completion screen.
        game.Do("click 9.35 0", "wait 4");
        Assert.Null(Game.Find("CompletedLevelUI"));
    }

    [Fact]
    public void ABeamStoppedByTheBounceCapDoesNotFinish()
    {
        Game game = new Game();
        game.Create("Loop", ("StartPointButton", 2, 0), ("RotatingMirrorButton", 0, 0), ("RotatingMirrorButton", 5, 0),
            ("EndPointButton", 0, 3));
        // One frame lets the level load. The statues are then set by rotation, not by turning, so
        // each layout is exact.
        game.Do("press SaveButton", "press MainMenuButton", "press PlayLevels", "press PlayButton", "frames 1");
        GameObject.FindGameObjectWithTag("Begin").transform.rotation = Quaternion.Euler(0, 0, 180);
        Game.Find("Mirror2").transform.root.rotation = Quaternion.Euler(0, 0, 90);
        Transform left = Game.Find("Mirror1").transform.root;
        left.rotation = Quaternion.Euler(0, 0, 45);
        game.Do("frames 1");
        Assert.True(Game.Beam.CanFinishLevel());
        // Bounced between the two mirrors until the cap, the beam no longer reaches the end.
        left.rotation = Quaternion.Euler(0, 0, 90);
        game.Do("frames 1");
        Assert.True(Game.Beam.GetReflectionCount() > 6);
        Assert.False(Game.Beam.CanFinishLevel());
    }

    [Fact]
    public void CloseCallStatNeedsLessThanOneSecondLeft()
    {
        Game game = new Game();
        // The call at 58.5 s does not set the close-call flag and the call at 59.1 s does. Each
        // call counts one tomb, so there are two.
        game.Do("scene TitleScreen", "press TimeAttack", "wait 58.5");
        TimeManagerScript time = Game.Get<TimeManagerScript>("TimeManager");
        time.AddExtraTime(0);
        Assert.Equal(0, PlayerPrefs.GetInt("Achievement_LessThanOneSecondTimedMode"));
        game.Do("wait 0.6");
        time.AddExtraTime(17);
        Assert.Equal(1, PlayerPrefs.GetInt("Achievement_LessThanOneSecondTimedMode"));
        Assert.Equal(2, time.GetTombCount());
    }

    [Fact]
    public void EveryBuiltInLevelCanBeSolvedByTurningItsStatues()
    {
        (string, int, (int, int)[])[] levels =
        {
            ("Entrance", 1, new[] { (6, 1) }), ("Entrance", 2, new[] { (5, 0), (5, 5) }), ("Gallery", 1, new[] { (1, 1) }),
            ("Antechamber", 1, new[] { (5, 3) }), ("Antechamber", 2, new[] { (3, 0), (3, 6) }), ("Treasury", 1, new[] { (2, 2) }),
            ("Burial Chamber", 1, new[] { (1, 2), (8, 2) }),
        };
        Game game = new Game();
        // One Game plays every level. PlayStageLevel returns to the title and unlocks the stages
        // each time, and the cells list the mirrors in the order the beam meets them.
        foreach ((string stage, int entry, (int, int)[] mirrors) in levels)
        {
            game.PlayStageLevel(stage, entry);
            game.Solve(mirrors);
        }
    }
}
