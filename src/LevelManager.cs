/*
 * Holds the built-in stages and user levels loaded through LevelFactory, and answers level
 * lookups, random picks, next or previous navigation and stage progress for the game scene.
 * Loading runs in Awake, so lookups from other objects' Start find filled lists. ChangeLevel sets
 * currentLevel, which reward saving and navigation work from. currentStage, when set, narrows
 * lookups and navigation to one stage; it is null after loading, so lookups then search every
 * stage and then the user levels.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour 
{
    public List<Stage> stages;
    public List<Level> userLevels;
    private Level currentLevel;
    public Stage currentStage;

    /// <summary>
    /// Filled by GameManagerScript after a level is built, with every object tagged Cursed.
    /// </summary>
    public GameObject[] levelCursedMirrors;

    private void Awake()
    {
        LoadAll();
    }

    /// <summary>
    /// DO NOT RETURN LEVELS/STAGES BY REFERENCE
    /// </summary>
    public void LoadAll()
    {
        // Existing lists are emptied before reloading, which also empties them for any other
        // holder of these same list objects.
        if (userLevels != null && stages != null)
        {
            userLevels.Clear();
            for (int i = 0; i < stages.Count; i++)
            {
                stages[i].levels.Clear();
            }
        }

        LoadStages();
        LoadLevels();
    }

    private void LoadStages()
    {
        currentStage = null;
        stages = new List<Stage>();
        LevelFactory.LoadStages(ref stages);
    }

    private void LoadLevels()
    {
        userLevels = new List<Level>();
        currentStage = null;
        currentLevel = null;
        LevelFactory.LoadLevels(stages, ref userLevels);
    }

    public Level GetLevel(string name)
    {
        Level level = null;

        if (currentStage != null)
        {
            level = currentStage.levels.Find(x => x.name == name);
        }
        else
        {
            // Seek any level that has this name
            //  - This shouldn't happen when we're in normal play mode
            //  - This can happen when playing user levels or testing levels
            //    In such occasions we'll always have a test level that does not belong to any stage, 
            //    but if we play the built-in levels that DO belong to a stage, we need to search at all stages + userlevels
            for (int i = 0; i < stages.Count; i++)
            {
                level = stages[i].levels.Find(x => x.name == name);
                if (level != null)
                    break;
            }

            // Check in the userlevels (test level and user levels)
            if (level == null)
                level = userLevels.Find(x => x.name == name);
        }

        return level;
    }
    public Stage GetStage(string name)
    {
        return stages.Find(x => x.name == name);
    }

    /// <summary>
    /// Returns the zero-based index of the last stage with that name, or 1 when none matches; for
    /// stages A, B, C the name C gives 2.
    /// </summary>
    public int GetStageAsNumber(string name)
    {
        int result = 1;
        for (int i = 0; i < stages.Count; i++)
        {
            if (stages[i].name == name)
            {
                result = i;
            }
        }
        
        return result;
    }


    public Level ChangeLevel(string newLevel)
    {
        currentLevel = GetLevel(newLevel);
        if (currentLevel == null)
        {
            Debug.LogError("Level not found.");
            return null;
        }

        // The name is recorded on ModeManager only when the level was found.
        GameObject.Find("ModeManager").GetComponent<LevelPickedScript>().SetPickedLevel(newLevel);
        return currentLevel;
    }
    
    public Level PickRandomLevel()
    {
        // If there are user levels, we also pick them for timed mode.
        int i = userLevels.Count > 0 ? (stages.Count) : stages.Count-1;
        // Example: with 4 stages and some user levels, i is 4 and the range is 0 to 4, where 4
        // stands for the user levels; without user levels i is 3 and only stages can be picked.
        int stageChosen = Random.Range(0, i + 1);
        int levelChosen = 0;

        if (stageChosen == stages.Count)
        {
            levelChosen = Random.Range(0, userLevels.Count);
            return userLevels[levelChosen];
        }
        else
        {
            // A picked stage with no levels yields null rather than trying another stage.
            if (stages[stageChosen].levels.Count == 0)
                return null;

            levelChosen = Random.Range(0, stages[stageChosen].levels.Count);
        }

        return stages[stageChosen].levels[levelChosen];
    }

    public void AssignCurrentLevelReward(int rewardLevel)
    {
        if (currentLevel == null)
        {
            Debug.LogError("Trying to assign a reward but we cannot find the level.");
            return;
        }

        currentLevel.SetTrophiesAwarded(rewardLevel);
        LevelFactory.SaveLevelUserData(currentLevel, currentStage);
    }

    public Level GetNextLevel(ref bool isFirst, ref bool isLast)
    {
        if (currentLevel == null)
            return null;

        if (currentStage != null && currentStage.levels.Count == 0)
            return null;

        List<Level> levels = (currentStage == null) ? userLevels : currentStage.levels;

        // If the current level is not in the list, FindIndex gives -1 and the next index is 0, so
        // the first level is returned with isFirst true.
        int current = levels.FindIndex(l => l.name == currentLevel.name);
        int nextLevelIndex = current + 1;
        if (nextLevelIndex >= levels.Count)
        {
            Debug.LogWarning("No next level.");
            return null;
        }

        isFirst = (nextLevelIndex == 0);
        isLast = (nextLevelIndex == levels.Count - 1);
        return levels[nextLevelIndex];
    }
    public Level GetPreviousLevel(ref bool isFirst, ref bool isLast)
    {
        if (currentLevel == null)
            return null;

        if (currentStage != null && currentStage.levels.Count == 0)
            return null;

        List<Level> levels = (currentStage == null) ? userLevels : currentStage.levels;

        int current = levels.FindIndex(l => l.name == currentLevel.name);
        // A level missing from the list gives -2 here, and null is returned.
        int previousLevelIndex = current - 1;
        if (previousLevelIndex < 0)
        {
            Debug.LogWarning("No previous level.");
            return null;
        }

        isFirst = (previousLevelIndex == 0);
        isLast = (previousLevelIndex == levels.Count - 1);
        return levels[previousLevelIndex];
    }

    /// <summary>
    /// Starts at 1 and adds one for each stage whose last level has any trophies, capped at 5; with
    /// the last levels of two stages beaten it returns 3.
    /// </summary>
    public int CheckStagesUnlocked()
    {
        int stagesUnlocked = 1;

        for (int i = 0; i < stages.Count; i++)
        {
            if (stages[i].levels.Count > 0)
            {
                if (stages[i].levels[stages[i].levels.Count - 1].TrophiesAwarded != 0)
                {
                    stagesUnlocked++;
                }
            }
            else
            {
                Debug.Log(string.Format("The stage {0} does not have any levels.", stages[i].name));
            }
        }

        if (stagesUnlocked > 5)
        {
            stagesUnlocked = 5; // Max 5 stages.
        }

        return stagesUnlocked;
    }


}
