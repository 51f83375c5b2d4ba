/*
 * xUnit tests drive the level creator through Game, which takes text commands (pressing a named
 * button, clicking a point or cell, running frames, typing, picking a dropdown entry) and then
 * check the scene's objects, tags, buttons and texts. Create gets a level name and pairs of
 * palette button and grid cell. Each test starts its own Game, some as editor or mobile. The first
 * test runs from placing and erasing through Test, Restart and Edit back to the main menu. The
 * others cover saving into a stage folder, the order of warnings, one start, end and statue per
 * level, and taken names.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CreatorTests
{
    [Fact]
    public void Job15_CreatorPlacesSavesTestsAndEditsALevel()
    {
        Game game = new Game();
        game.Do("scene TitleScreen", "press LevelCreator", "press NameButton");
        Assert.NotNull(Game.Find("NameWindow"));
        game.Create("Crypt", ("StartPointButton", 0, 0), ("EndPointButton", 5, 5), ("RotatingMirrorButton", 5, 0),
            ("BasicMirrorButton", 1, 6), ("CursedMirrorButton", 2, 6), ("IceTrapButton", 3, 6), ("PillarButton", 4, 6),
            ("SarcophagusButton", 6, 6), ("PillarButton", 4, 6));
        Assert.Single(GameObject.FindGameObjectsWithTag("Statue"), s => s.name == "BasicMirror(Clone)");
        Assert.Single(Object.FindObjectsOfType<IceTrapScript>());
        Assert.Single(Object.FindObjectsOfType<MummySpawnScript>());
        Assert.Single(GameObject.FindGameObjectsWithTag("Cursed"));
        // Both PillarButton placements used (4, 6), yet only one Pillar(Clone) is expected.
        Assert.Single(GameObject.FindObjectsOfType<PositionScript>(), p => p.name == "Pillar(Clone)");
        game.Do("press BlankTileButton", "press PanelToggle", $"click {Game.Cell(4, 6)}", "frames 1", $"click {Game.Cell(4, 6)}", "press PanelToggle");
        Assert.DoesNotContain(GameObject.FindObjectsOfType<PositionScript>(), p => p.name == "Pillar(Clone)");
        // Nine placements leave seven objects: the second pillar shared (4, 6) with the first, and
        // that pillar was then erased. So 84 − 7 = 77 selectors remain, and the same counts are
        // checked again after Edit.
        Assert.Equal(84 - 7, GameObject.FindGameObjectsWithTag("Selector").Length);
        Assert.True(Game.Get<Button>("SaveButton").interactable);

        // The mummy stays idle in the creator, also in the frame in which Test leaves it.
        string said = game.Do("press TestButton");
        Assert.Equal("testLevel", Game.Get<ModeSelectionScript>("ModeManager").GetMode());
        Assert.Equal("Crypt", Game.Get<GameManagerScript>("GameManager").GetCurrentLevelName());
        Assert.Equal(2, Game.Get<GameManagerScript>("GameManager").GetMirrorCount() - 1);
        game.Do("press RestartButton");
        Assert.Equal("Crypt", Game.Get<GameManagerScript>("GameManager").GetCurrentLevelName());
        said += game.Do("press EditButton", "wait 1");
        // said holds the text of the Test press and of the Edit steps, so an exception reported
        // during either one fails the test.
        Assert.DoesNotContain("Exception", said);
        // Rows run 1.5 apart from y 4.5 for row 0, as the clicks in the placement test use. The
        // sarcophagus's row 6 therefore gives 4.5 − 6 × 1.5 = −4.5.
        Assert.Equal(-4.5f, Object.FindObjectsOfType<MummySpawnScript>().Single().transform.position.y);
        Assert.Equal(7, Object.FindObjectsOfType<PositionScript>().Count(p => p.tag != "Selector"));
        Assert.Equal(84 - 7, GameObject.FindGameObjectsWithTag("Selector").Length);
        game.Do("press MainMenuButton");
        Assert.Equal("TitleScreen", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        game.Create("Other", ("StartPointButton", 0, 0));
        game.Do("press YesButton");
        Assert.NotNull(Game.Find("NameWindow"));
        Assert.Null(GameObject.FindGameObjectWithTag("Begin"));
    }

    [Fact]
    public void Job15_EditorStageDropdownSavesABuiltInLevelIntoThatStagesFolder()
    {
        Game game = new Game(editor: true);
        // Beside the test assembly, the editor's Assets folder is tests/bin/Assets, not the game's.
        string assets = Path.GetFullPath(Path.Combine(new FilePaths().GetSystemLevelsPath(), "../.."));
        // Guards the recursive delete in finally, so that it can only remove a folder under bin.
        Assert.Contains($"{Path.DirectorySeparatorChar}bin{Path.DirectorySeparatorChar}", assets);
        Directory.CreateDirectory(Path.Combine(assets, "Resources", "Levels", "Stage2"));
        try
        {
            game.Create("9", ("StartPointButton", 0, 0), ("EndPointButton", 5, 5), ("RotatingMirrorButton", 5, 0));
            game.Do("pick StageDropdown 2", "press SaveButton");
            // Saving is expected as Level1.txt in Stage2, not under the name 9 that was given to
            // Create.
            string text = File.ReadAllText(Path.Combine(assets, "Resources", "Levels", "Stage2", "Level1.txt"));
            Assert.Contains("\"stageName\": \"GALLERY\"", text);
            Assert.Contains("\"isBuiltInLevel\": true", text);
            Assert.Empty(Game.Get<LevelManager>("AudioManager").userLevels);
        }
        finally
        {
            // Removes the whole Assets folder under bin, saved level included, whether the test
            // passed or not.
            Directory.Delete(assets, true);
        }
    }

    [Fact]
    public void CreatorChecksEmitterThenEndThenMirrorThenOnMobileTheStatue()
    {
        Game game = new Game(mobile: true);
        // Returns the enabled warnings in this fixed order, so each check shows exactly which of
        // them are up.
        string[] shown() => new[] { "NoEmitterText", "NoEndText", "NoMirrorText", "NoToggleText" }.Where(t => Game.Get<Text>(t).enabled).ToArray();
        game.Create("Order", ("EndPointButton", 5, 5));
        // With only an end placed, the emitter, mirror and statue are all missing, yet only the
        // emitter warning shows.
        Assert.Equal(new[] { "NoEmitterText" }, shown());
        Assert.False(Game.Get<Button>("SaveButton").interactable);
        game.Do("press StartPointButton", "press PanelToggle", $"click {Game.Cell(0, 0)}", "press PanelToggle");
        Assert.Equal(new[] { "NoMirrorText" }, shown());
        game.Do("press RotatingMirrorButton", "press PanelToggle", $"click {Game.Cell(3, 3)}", "press PanelToggle");
        Assert.Equal(new[] { "NoToggleText" }, shown());
        Assert.False(Game.Get<Button>("TestButton").interactable);
        game.Do("press ToggleStatueButton", "press PanelToggle", $"click {Game.Cell(11, 6)}", "press PanelToggle");
        Assert.Empty(shown());
        Assert.True(Game.Get<Button>("TestButton").interactable);
    }

    [Fact]
    public void CreatorKeepsOneStartEndAndStatueAndOneObjectPerCell()
    {
        Game game = new Game(mobile: true);
        game.Create("Single", ("StartPointButton", 0, 0), ("StartPointButton", 1, 0), ("EndPointButton", 5, 5), ("EndPointButton", 6, 5),
            ("ToggleStatueButton", 2, 2), ("ToggleStatueButton", 3, 2), ("PillarButton", 0, 0));
        // A cell's edge lies outside the placed object's collider but inside the cell's selector.
        game.Do($"click {-8.275f + 1.5f + 0.6f} {4.5f + 0.6f}", $"click {-8.275f + 9f + 0.6f} {4.5f - 7.5f + 0.6f}");
        Assert.Single(GameObject.FindGameObjectsWithTag("Begin"));
        Assert.Single(GameObject.FindGameObjectsWithTag("End"));
        Assert.Single(GameObject.FindGameObjectsWithTag("Toggle"));
        PositionScript[] placed = Object.FindObjectsOfType<PositionScript>().Where(p => p.tag != "Selector").ToArray();
        Assert.Equal(4, placed.Length);
        // Equal counts of objects and of distinct (x, y) cells mean no two placed objects share a
        // cell.
        Assert.Equal(placed.Length, placed.Select(p => { p.GetPosition(out int x, out int y); return (x, y); }).Distinct().Count());
    }

    [Fact]
    public void NameOfAnExistingUserLevelInAnyCaseDisablesTheNameButton()
    {
        Game game = new Game();
        game.Create("Crypt", ("StartPointButton", 0, 0), ("EndPointButton", 5, 5), ("RotatingMirrorButton", 5, 0));
        // Crypt was just saved as a user level, and cRYPT differs from it only in case.
        game.Do("press SaveButton", "press YesButton", "type NameText cRYPT", "frames 1");
        Assert.False(Game.Get<Button>("NameButton").interactable);
        // Pressing the disabled button leaves NameWindow open, and Crypts, a new name, enables the
        // button again.
        game.Do("press NameButton", "type NameText Crypts", "frames 1");
        Assert.NotNull(Game.Find("NameWindow"));
        Assert.True(Game.Get<Button>("NameButton").interactable);
    }
}
