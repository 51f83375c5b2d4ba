using UnityEngine;
using Xunit;

public class PlayTests
{
    [Fact]
    public void Job9_FinishingALevelAwardsTrophiesKeptAfterARestart()
    {
        Game game = new Game();
        game.PlayStageLevel("Entrance", 1);
        game.Solve((6, 1));
        string said = game.OpenDoor();
        Assert.Contains("Stat_LevelsCompleted is now 1", said);
        Assert.True(Game.Find("CompletedLevelUI").activeSelf);
        Assert.NotNull(Game.Find("NextLevelButton"));
        Assert.Equal("Trophies3", Game.Get<UnityEngine.UI.Image>("LevelReward").sprite.name);

        new Game(dataPath: game.DataPath).Do("scene TitleScreen");
        Assert.Equal(3, Game.Get<LevelManager>("AudioManager").stages[0].levels[0].TrophiesAwarded);
    }
}
