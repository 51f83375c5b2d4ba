/*
 * Drives the title screen end to end through a scripted Game harness. Each test builds a Game,
 * feeds it command strings through Do, and checks named scene objects, saved PlayerPrefs values
 * and screen state. Tests of persistence start a second Game on the first one's DataPath, so
 * settings saved in one run are read back at a fresh start. Game.Find returning null is how
 * absence is asserted. Some tests change process-wide state such as the current culture or the
 * screen resolution.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TitleTests
{
    [Fact]
    public void Job1_TitleMakesTheManagersOnceShowsTheMenuAndAppliesTheSavedResolution()
    {
        Game game = new Game();
        game.Do("scene TitleScreen");
        Assert.NotNull(Game.Find("DesktopMenu"));
        Assert.Null(Game.Find("MobileMenu"));
        Assert.True(Game.Get<Canvas>("LanguageWindow").enabled);
        Assert.Equal(5, Game.Get<LevelManager>("AudioManager").stages.Count);
        // Reloading TitleScreen inside the same game must not create a second copy of the
        // managers, which the two Single checks below count.
        game.Do("press Options", "pick ResolutionDropdown 0", "scene TitleScreen");
        Assert.Single(Object.FindObjectsOfType<LevelManager>());
        Assert.Single(Object.FindObjectsOfType<ModeSelectionScript>());

        // A fresh mobile start on the same data path reads back the resolution saved by picking
        // option 0, the first entry in the dropdown's list, 1280x720.
        new Game(mobile: true, dataPath: game.DataPath).Do("scene TitleScreen");
        Assert.NotNull(Game.Find("MobileMenu"));
        Assert.Null(Game.Find("DesktopMenu"));
        Assert.Equal(1280, Screen.width);
        Assert.Equal(720, Screen.height);
    }

    [Fact]
    public void Job2_SplashFadesOutAndInRemovesItsImageFadesOutAndShowsTheCursor()
    {
        Game game = new Game();
        // Timings add up: alpha is mid-fade at 1 s, under 0.2 at 2.2 s, and the splash image is
        // gone with the overlay nearly opaque by 4.3 s. The whole splash canvas is gone, with the
        // cursor shown again, only by 7.8 s.
        game.Do("scene TitleScreen", "wait 1");
        Image overlay = Game.Get<Image>("Overlay");
        Assert.False(Cursor.visible);
        Assert.InRange(overlay.color.a, 0.3f, 0.7f);
        game.Do("wait 1.2");
        Assert.True(overlay.color.a < 0.2f);
        game.Do("wait 2.1");
        Assert.Null(Game.Find("SplashImage"));
        Assert.True(overlay.color.a > 0.8f);
        Assert.False(Cursor.visible);
        game.Do("wait 3.5");
        Assert.Null(Game.Find("SplashCanvas"));
        Assert.True(Cursor.visible);
    }

    [Fact]
    public void Job3_LanguageIsSavedAndUsedForFontsAndTheStageName()
    {
        Game game = new Game();
        // Choosing a language both stores it under the Language key and closes the language
        // window.
        game.Do("scene TitleScreen", "press Russian");
        Assert.Equal("Russian", PlayerPrefs.GetString("Language"));
        Assert.False(Game.Get<Canvas>("LanguageWindow").enabled);

        // The font and size checks run only after two frames of updates on the fresh start.
        new Game(dataPath: game.DataPath).Do("scene TitleScreen", "frames 2");
        Assert.False(Game.Get<Canvas>("LanguageWindow").enabled);
        Assert.Equal("RussianButtonFont", Game.Get<Text>("Adventure").font.name);
        Text[] group = Game.Get<TextResizeScript>("DesktopMenu").textItems;
        Assert.All(group, t => Assert.Equal(36, t.resizeTextMaxSize));
        // The stage name shown after choosing Entrance is expected in the saved language.
        game.Do("press Adventure", "press Entrance");
        Assert.Equal("Вход", Game.Get<Text>("StageName").text);
    }

    [Fact]
    public void Job4_OptionsToggleMusicSoundAndWindowAndSaveOneResolution()
    {
        Game game = new Game();
        // Each button flips its setting. Music and sound start on and end off, while windowed ends
        // on, which leaves the screen not fullscreen.
        game.Do("scene TitleScreen", "press Options", "press MusicButton", "press SoundButton", "press WindowedButton");
        Assert.Equal(0, PlayerPrefs.GetInt("MusicPlaying"));
        Assert.Equal(0, PlayerPrefs.GetInt("SoundPlaying"));
        Assert.False(Game.Get<AudioSource>("AudioManager").isPlaying);
        Assert.Equal("SettingOff", Game.Get<Image>("MusicButton").sprite.name);
        Assert.Equal("SettingOff", Game.Get<Image>("SoundButton").sprite.name);
        Assert.Equal("SettingOn", Game.Get<Image>("WindowedButton").sprite.name);
        Assert.False(Screen.fullScreen);
        // A second press turns music back on and restarts the manager's playback.
        game.Do("press MusicButton");
        Assert.True(Game.Get<AudioSource>("AudioManager").isPlaying);

        // Index 1 maps to the second option, so the saved ScreenResolution is the text "1600x900".
        game.Do("press CloseOptions", "press Options", "pick ResolutionDropdown 1");
        Assert.Equal(new[] { "1280x720", "1600x900", "1920x1080" }, Game.Get<Dropdown>("ResolutionDropdown").options.Select(o => o.text));
        Assert.Equal("1600x900", PlayerPrefs.GetString("ScreenResolution"));

        game.Do("press CloseOptions");
        // The sound setting carries into gameplay: holding a cell for 5 in a level leaves the
        // SoundManager silent.
        game.PlayStageLevel("Entrance", 1);
        game.Do($"hold {Game.Cell(6, 1)} 5");
        Assert.False(Game.Get<AudioSource>("SoundManager").isPlaying);
    }

    [Fact]
    public void Job4_ChosenLightColourIsSavedColoursTheBeamAndIsReadBackAtTheNextStart()
    {
        Game game = new Game();
        // The last pick wins. Only the chosen globe shows GlobeSelected, and the colour is saved
        // as text in Color's ToString form with three decimals.
        game.Do("scene TitleScreen", "press Options", "press BlueLight", "press RedLight");
        Assert.Equal("RGBA(1.000, 0.000, 0.000, 1.000)", PlayerPrefs.GetString("LightColour"));
        Assert.Equal("GlobeSelected", Game.Get<Image>("RedLight").sprite.name);
        Assert.Equal("Globe", Game.Get<Image>("BlueLight").sprite.name);

        Game next = new Game(dataPath: game.DataPath);
        next.Do("scene TitleScreen");
        Assert.Equal(Color.red, Game.Get<AudioSettingsScript>("AudioManager").GetLightColour());
        next.PlayStageLevel("Entrance", 1);
        // The most recent vector line named Line is drawn in the saved colour.
        Assert.Equal(Color.red, (Color)Vectrosity.VectorLine.Lines.Last(l => l.name == "Line").color);

        // A player whose culture writes decimals with a comma gets the same colour back.
        CultureInfo culture = CultureInfo.CurrentCulture;
        // de-DE uses a comma as its decimal separator, while the saved text uses periods.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            new Game(dataPath: game.DataPath).Do("scene TitleScreen");
            Assert.Equal(Color.red, Game.Get<AudioSettingsScript>("AudioManager").GetLightColour());
        }
        finally
        {
            // Restoring in finally stops a failed assertion from leaving later tests in the German
            // culture.
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void Job5_JournalPagesTurnHideTheirButtonsAtTheEndsAndClose()
    {
        Game game = new Game();
        // The journal opens on RightPage0 with no back button.
        game.Do("scene TitleScreen", "press Journal");
        Assert.NotNull(Game.Find("RightPage0"));
        Assert.Null(Game.Find("BackPageButton"));
        game.Do("press NextPageButton");
        Assert.NotNull(Game.Find("LeftPage1"));
        Assert.NotNull(Game.Find("RightPage1"));
        Assert.Null(Game.Find("RightPage0"));
        // Two more presses reach RightPage3, the fourth and last right page, so the next button is
        // removed there.
        game.Do("press NextPageButton", "press NextPageButton");
        Assert.NotNull(Game.Find("RightPage3"));
        Assert.Null(Game.Find("NextPageButton"));
        game.Do("press BackPageButton");
        Assert.NotNull(Game.Find("RightPage2"));
        Assert.NotNull(Game.Find("NextPageButton"));
        game.Do("press CloseJournal");
        Assert.Null(Game.Find("Journal(Clone)"));

        // A journal of two right pages: back from the last page shows next again.
        game.Do("press Journal");
        JournalScript journal = Game.Get<JournalScript>("Journal(Clone)");
        // The arrays are shortened on the open instance, and the following presses work within the
        // shorter arrays.
        journal.rightPages = journal.rightPages.Take(2).ToArray();
        journal.leftPages = journal.leftPages.Take(1).ToArray();
        game.Do("press NextPageButton");
        Assert.Null(Game.Find("NextPageButton"));
        game.Do("press BackPageButton");
        Assert.NotNull(Game.Find("RightPage0"));
        Assert.NotNull(Game.Find("NextPageButton"));
    }

    [Fact]
    public void Job18_SmallScreenParts()
    {
        Game game = new Game();
        // At 1024x768, a 16:9 view is 576 high, which is 0.75 of 768. Centring it leaves y = (1 -
        // 0.75) / 2 = 0.125.
        Screen.SetResolution(1024, 768, true);
        game.Do("scene TitleScreen");
        Rect rect = Game.Get<Camera>("Main Camera").rect;
        Assert.Equal(0.75f, rect.height, 3);
        Assert.Equal(0.125f, rect.y, 3);
        // At 2560x1080, a 16:9 view is 1920 wide, which is 0.75 of 2560.
        Screen.SetResolution(2560, 1080, true);
        game.Do("scene TitleScreen");
        Assert.Equal(0.75f, Game.Get<Camera>("Main Camera").rect.width, 2);

        float ring = Game.Find("Ring").transform.eulerAngles.z, sun = Game.Find("Sunburst").transform.eulerAngles.z;
        game.Do("frames 10");
        // The ring turns back 5 degrees over ten frames, so its expected angle wraps through 360.
        // The sunburst turns forward 2 degrees.
        Assert.Equal((ring + 355) % 360, Game.Find("Ring").transform.eulerAngles.z, 2);
        Assert.Equal(sun + 2, Game.Find("Sunburst").transform.eulerAngles.z, 2);

        // Do returns the log text, so a hover sound shows up as a Sound line that disappears once
        // sound is switched off.
        Assert.Contains("Sound: Hover", game.Do("hover Adventure"));
        game.Do("press Options", "press SoundButton", "press CloseOptions");
        Assert.DoesNotContain("Sound:", game.Do("hover Adventure"));

        Assert.Contains("OpenURL: https://twitter.com/evritorint", game.Do("press Twitter"));
        Assert.False(game.Player.Run("press Exit"));
    }
}
