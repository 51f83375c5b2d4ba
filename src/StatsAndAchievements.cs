using UnityEngine;

/// <summary>
/// Records the game's stats and achievements. The store's service is not on these machines, so
/// each stat and achievement is kept in PlayerPrefs: stats as counts ("Stat_" keys) and
/// achievements as 1 once unlocked ("Achievement_" keys). Other scripts reach it through the
/// SteamManager object.
/// </summary>
public class StatsAndAchievements : MonoBehaviour
{
    public void IncreaseLevelCompleted()
    {
        AddToStat("LevelsCompleted");
    }

    public void CheckStageCompleted(string stageName)
    {
        UnlockAchievement("StageCompleted_" + stageName);
    }

    // Only the best number of tombs finished in one timed run is kept.
    public void SetTimedModeLevels(int count)
    {
        if (count > PlayerPrefs.GetInt("Stat_TimedModeLevels"))
        {
            PlayerPrefs.SetInt("Stat_TimedModeLevels", count);
            print("Player Prefs | Stat_TimedModeLevels is now " + count + ".");
        }
    }

    public void WrappedStatue()
    {
        UnlockAchievement("WrappedStatue");
    }

    public void FrozenStatue()
    {
        UnlockAchievement("FrozenStatue");
    }

    public void SpeedMummy()
    {
        UnlockAchievement("SpeedMummy");
    }

    public void AddLevelCreated()
    {
        AddToStat("LevelsCreated");
    }

    public void AddMummyDestroyed()
    {
        AddToStat("MummiesDestroyed");
    }

    public void KillScarab()
    {
        AddToStat("ScarabsKilled");
    }

    public void SurpassRequirement()
    {
        UnlockAchievement("SurpassRequirement");
    }

    public void LessThanOneSecondTimedMode()
    {
        UnlockAchievement("LessThanOneSecondTimedMode");
    }

    private void AddToStat(string stat)
    {
        int count = PlayerPrefs.GetInt("Stat_" + stat) + 1;
        PlayerPrefs.SetInt("Stat_" + stat, count);
        print("Player Prefs | Stat_" + stat + " is now " + count + ".");
    }

    private void UnlockAchievement(string achievement)
    {
        PlayerPrefs.SetInt("Achievement_" + achievement, 1);
        print("Player Prefs | Achievement_" + achievement + " unlocked.");
    }
}
