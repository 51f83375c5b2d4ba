/*
 * Drives the menus through Game with text commands: the title, stage selection, each stage's level
 * list, the user-level browser and the level browser. Each test checks which buttons, trophies and
 * locks show and which level and mode a press leads to. Each test starts its own Game, and so its
 * own persistent data folder. Progress is set directly by awarding trophies through the
 * LevelManager on the AudioManager object, and then a screen is reopened.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// One start, one end and one turning mirror, at cells 1,1, 6,5 and 6,1; once saved, this
    /// layout gives the user-level screens exactly one entry.
    /// </summary>
    static readonly (string, int, int)[] Small = { ("StartPointButton", 1, 1), ("EndPointButton", 6, 5), ("RotatingMirrorButton", 6, 1) };

    [Fact]
    public void Job6_StageButtonsFollowFinishedStagesAndBackClearsTheStage()
    {
        Game game = new Game();
        game.Do("scene TitleScreen", "press Adventure");
        Assert.NotNull(Game.Find("Entrance"));
        Assert.Null(Game.Find("Gallery"));
        game.Do("press Entrance");
        // Pressing Entrance made it the current stage, so level "2" is its second and last level.
        // A trophy there finishes the stage, which reveals Gallery but not Antechamber when
        // StageSelection reloads.
        LevelManager levels = Game.Get<LevelManager>("AudioManager");
        levels.ChangeLevel("2");
        levels.AssignCurrentLevelReward(1);
        game.Do("scene StageSelection");
        Assert.NotNull(Game.Find("Gallery"));
        Assert.Null(Game.Find("Antechamber"));
        // Back must also clear currentStage, since a lookup by level name searches only the
        // current stage while one is set.
        game.Do("press BackButton");
        Assert.Null(levels.currentStage);
        Assert.Equal("TitleScreen", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void Job7_StageListsItsLevelsWithTrophiesAndLocksAndPlaysTheChosenOne()
    {
        Game game = new Game();
        game.Do("scene TitleScreen", "press Adventure", "press Entrance");
        Transform holder = Game.Find("LevelHolder").transform;
        // With no progress, the first level is open with no trophies, while the second shows its
        // lock overlay and lock text.
        Assert.Equal(2, holder.childCount);
        Assert.Equal("2", holder.GetChild(1).Find("LevelName").GetComponent<Text>().text);
        Assert.Equal("Trophies0", holder.GetChild(0).Find("AwardHolder").GetComponent<Image>().sprite.name);
        Assert.False(holder.GetChild(0).Find("LockedOverlay").GetComponent<Image>().enabled);
        Assert.True(holder.GetChild(1).Find("LockedOverlay").GetComponent<Image>().enabled);
        Assert.True(holder.GetChild(1).Find("LockedOverlay/LockedText").gameObject.activeSelf);

        LevelManager levels = Game.Get<LevelManager>("AudioManager");
        levels.ChangeLevel("1");
        levels.AssignCurrentLevelReward(2);
        // Closing and pressing Entrance again rebuilds the list. Two trophies on level 1 unlock
        // level 2, and a row count still at 2 shows that the old rows are not kept beside the new
        // ones.
        game.Do("press CloseLevels", "press Entrance");
        Assert.Equal(2, holder.childCount);
        Assert.Equal("Trophies2", holder.GetChild(0).Find("AwardHolder").GetComponent<Image>().sprite.name);
        Assert.False(holder.GetChild(1).Find("LockedOverlay").GetComponent<Image>().enabled);

        // The play button's number picks the row; here it loads level "2" in play mode.
        game.Do("press PlayButton 2");
        Assert.Equal("playLevel", Game.Get<ModeSelectionScript>("ModeManager").GetMode());
        Assert.Equal("2", Game.Get<GameManagerScript>("GameManager").GetCurrentLevelName());
    }

    [Fact]
    public void Job7_OasisListsTheUserLevels()
    {
        Game game = new Game();
        game.Create("MyTomb", Small);
        // Opening Oasis must list the saved level and leave no stage current.
        game.Do("press SaveButton", "press MainMenuButton", "press Adventure", "press Oasis");
        Assert.Equal("MyTomb", Game.Find("LevelHolder").transform.GetChild(0).Find("LevelName").GetComponent<Text>().text);
        Assert.Null(Game.Get<LevelManager>("AudioManager").currentStage);
    }

    [Fact]
    public void Job13_UserLevelsListPlaysAndEditsEachLevel()
    {
        Game game = new Game();
        game.Do("scene TitleScreen", "press PlayLevels");
        Assert.NotNull(Game.Find("NoLevelsText"));
        game.Create("MyTomb", Small);
        game.Do("press SaveButton", "press MainMenuButton", "press PlayLevels");
        Assert.Null(Game.Find("NoLevelsText"));
        Assert.Equal("MyTomb", Game.Get<Text>("LevelName").text);
        Assert.Equal("Trophies0", Game.Get<Image>("Rewards").sprite.name);
        game.Do("press PlayButton");
        Assert.Equal("MyTomb", Game.Get<GameManagerScript>("GameManager").GetCurrentLevelName());
        // Edit loads the level into the creator with its objects, so a start point exists. It
        // skips the naming window because the level already has a name.
        game.Do("press PauseButton", "press MainMenuButton", "press PlayLevels", "press EditButton");
        Assert.Equal("editLevel", Game.Get<ModeSelectionScript>("ModeManager").GetMode());
        Assert.NotNull(GameObject.FindGameObjectWithTag("Begin"));
        Assert.Null(Game.Find("NameWindow"));
        game.Do("press MainMenuButton", "press PlayLevels", "press BackButton");
        Assert.Equal("TitleScreen", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);

        // Back from the level browser keeps the stage, where the creator cannot find the level to
        // edit: its grid stays empty and a tile still goes on it.
        game.PlayStageLevel("Entrance", 1);
        game.Do("scene LevelSelection", "press BackButton", "press PlayLevels", "press EditButton");
        Assert.DoesNotContain("Exception", game.Do("press PanelToggle", "press PillarButton", "press PanelToggle", "click " + Game.Cell(2, 2)));
        Assert.NotNull(Game.Find("Pillar(Clone)"));
    }

    [Fact]
    public void Job14_LevelBrowserStepsThroughTheCurrentStageAndPlaysTheShownLevel()
    {
        Game game = new Game();
        game.PlayStageLevel("Entrance", 1);
        // With two levels, one Next reaches the last level, where Next is hidden; back on the
        // first level, Previous is hidden.
        game.Do("scene LevelSelection", "press NextButton");
        Assert.Equal("2", Game.Get<Text>("LevelText").text);
        Assert.Null(Game.Find("NextButton"));
        Assert.NotNull(Game.Find("PreviousButton"));
        game.Do("press PreviousButton");
        Assert.Equal("1", Game.Get<Text>("LevelText").text);
        Assert.Null(Game.Find("PreviousButton"));
        game.Do("press NextButton", "press PlayButton");
        Assert.Equal("2", Game.Get<GameManagerScript>("GameManager").GetCurrentLevelName());
        game.Do("scene LevelSelection", "press BackButton");
        Assert.Equal("TitleScreen", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }
}
