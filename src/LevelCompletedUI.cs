/*
 * Runs the level-complete screen. On Start it asks LevelManager for the following level and grades
 * the run from the share of mirrors the beam reflected off. It then plays the matching completion
 * motif, records the reward, and reveals the reward sprites, buttons and any stage-unlocked panel
 * in turn through chained coroutines. The button handlers load stage selection, reload GameScene
 * for a replay, or switch LevelManager to the next level first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelCompletedUI : MonoBehaviour
{
    public GameObject levelReward;
    public Sprite[] rewards;

    public GameObject[] buttons;

    int rewardLevel;
    int mirrorReflectionPercentage;

    Level nextLevel;

    public AudioClip[] completionMotif;

    //Shown when level completion unlocks a new stage
    public GameObject stageUnlockedUI;
    public GameObject stageUnlockedImage;
    public Sprite[] stageUnlockedSprites;


    // Start is called before the first frame update
    void Start()
    {
        GetNextLevel();

        SetLevelReward();

    }

    /********************* Get The Next Level ********************/
    private void GetNextLevel()
    {
        bool isFirst = false;
        bool isLast = false;
        // The first and last flags are needed by the ref signature but discarded here, and
        // ClickedNextLevel ignores the press if nextLevel is null.
        nextLevel = GameObject.Find("AudioManager").GetComponent<LevelManager>().GetNextLevel(ref isFirst, ref isLast);
    }
    /*****************  END Get The Next Level  ********************/

    /********************* Set Level Reward ********************/
    private void SetLevelReward()
    {
        //Check for Final Awards and Save High Score
        if (GetMirrorPercentage() <= 35)
        {
            // Each branch recomputes the percentage, which is already truncated to a whole number:
            // at most 35 gives grade 1, and 36 to 99 gives grade 2.
            rewardLevel = 1;
        }
        else if (GetMirrorPercentage() > 35 && GetMirrorPercentage() < 100)
        {
            rewardLevel = 2;
        }
        else if (GetMirrorPercentage() == 100)
        {
            rewardLevel = 3;
        }
        else if(GetMirrorPercentage() >= 100)
        {
            // Only reached above 100, since exactly 100 takes the branch before: for example, 6
            // hits over 5 mirrors gives 120.
            rewardLevel = 3;

            //Achievement Trigger
            GameObject.Find("SteamManager").GetComponent<StatsAndAchievements>().SurpassRequirement();
        }

        GameObject.Find("MusicManager").GetComponent<AudioSource>().Stop();

        if (GameObject.Find("AudioManager").GetComponent<AudioSettingsScript>().SoundEnabled)
        {
            // rewardLevel 1 to 3 selects motif index 0 to 2.
            GameObject.Find("MusicManager").GetComponent<AudioSource>().PlayOneShot(completionMotif[rewardLevel - 1]);
        }

        GameObject.Find("AudioManager").GetComponent<LevelManager>().AssignCurrentLevelReward(rewardLevel);


        GameObject.Find("GameManager").GetComponent<GameManagerScript>().CheckHinderedMirrors();

        //Award Display Coroutines
        StartCoroutine(DisplayAwards());
    }

    IEnumerator DisplayAwards()
    {
        //Show Awards based on the previous function
        for (int i = 0; i < rewards.Length; i++)
        {
            // The loop runs while i is at most rewardLevel, so with rewardLevel 2 sprites 0, 1 and
            // 2 appear half a second apart and the last one stays.
            if (rewardLevel >= i)
            {
                levelReward.GetComponent<UnityEngine.UI.Image>().sprite = rewards[i];
            }
            else
            {
                break;
            }

            yield return new WaitForSeconds(0.5f);
        }

        StartCoroutine(ShowButtons());
    }

    //Displays the UI Buttons
    IEnumerator ShowButtons()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            //This logic is to hide the 'continue' button upon the last level, so they player can see the game freezing effect.
            if (i == 2)
            {
                if (GameObject.Find("GameManager").GetComponent<GameManagerScript>().CheckIfLastLevel() == false)
                {
                    buttons[i].SetActive(true);
                }
            }
            else
            {
                buttons[i].SetActive(true);
            }

            yield return new WaitForSeconds(0.0f);
        }

        CheckStageUnlocked();
    }
    /***************************** Display Awards  *******************************/
    public void CheckStageUnlocked()
    {
        if (GameObject.Find("GameManager").GetComponent<GameManagerScript>().CompletionUnlocksNewStage())
        {
            stageUnlockedUI.SetActive(true);
            // GetCurrentStage is used directly as the sprite index.
            stageUnlockedImage.GetComponent<Image>().sprite = stageUnlockedSprites[GameObject.Find("GameManager").GetComponent<GameManagerScript>().GetCurrentStage()];
        }
    }

    public void ClickedReturnToMain()
    {
        SceneManager.LoadScene("StageSelection");
    }

    public void ClickedReplay()
    {
        //Restart the Current Level
        SceneManager.LoadScene("GameScene");
        this.gameObject.SetActive(false);
    }

    /********************* Go To The Next Level ********************/
    private float GetMirrorPercentage()
    {
        float numerator = GameObject.FindGameObjectWithTag("Begin").GetComponent<MirrorReflectionScript>().GetReflectionCount();
        float denominator = GameObject.Find("GameManager").GetComponent<GameManagerScript>().GetMirrorCount();

        // For example, 3 reflections over 4 mirrors gives 75, and the int cast truncates, so 2 of
        // 3 gives 66.
        float mirrorReflectAmt = (numerator / denominator) * 100;

        this.mirrorReflectionPercentage = (int)mirrorReflectAmt;
        return this.mirrorReflectionPercentage;
    }

    public void ClickedNextLevel()
    {
        if (nextLevel == null)
            return;

        GameObject.Find("AudioManager").GetComponent<LevelManager>().ChangeLevel(nextLevel.name);
        SceneManager.LoadScene("GameScene");
        this.gameObject.SetActive(false);
    }
}
