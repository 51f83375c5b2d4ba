/*
 * Steps through levels using LevelManager. Next and previous ask it for the neighbouring level and
 * for flags marking the first and last level. The buttons and the preview sprite are updated from
 * those flags, LevelManager is switched with ChangeLevel, and the level's name and trophy sprite
 * are shown. Play passes the displayed name and the playLevel mode through the ModeManager into
 * GameScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelSelectionUI : MonoBehaviour
{
    public GameObject previousButton;
    public GameObject nextButton;

    public Text levelText;
    public GameObject levelReward;
    public Sprite reward1;
    public Sprite reward2;
    public Sprite reward3;
    public Sprite reward4;
    private Sprite[] rewards;

    public GameObject currentLevelSprite;
    public GameObject previousLevelSprite;
    public GameObject nextLevelSprite;

    public Sprite lockedLevel;
    public Sprite currentLevel;
    public Sprite lastLevel;

    // Use this for initialization
    void Start()
    {
        rewards = new Sprite[4] { reward1, reward2, reward3, reward4 };
    }

    public void ClickedNextLevelButton()
    {
        bool atStart = false;
        bool atEnd = false;

        // atStart and atEnd are filled in by LevelManager through ref.
        Level nextLevel = GameObject.Find("AudioManager").GetComponent<LevelManager>().GetNextLevel(ref atStart, ref atEnd);

        // A null result leaves the whole UI unchanged.
        if (nextLevel == null)
        {
            return;
        }

        previousButton.SetActive(!atStart);

        // At the last level the next preview shows the locked sprite and the next button is
        // hidden.
        if (atEnd)
        {
            nextLevelSprite.GetComponent<Image>().sprite = lockedLevel;
            nextButton.SetActive(false);
        } else
        {
            nextLevelSprite.GetComponent<Image>().sprite = lastLevel;
            nextButton.SetActive(true);
        }

        GameObject.Find("AudioManager").GetComponent<LevelManager>().ChangeLevel(nextLevel.name);
        // The displayed name is what ClickedPlayButton later passes to the ModeManager.
        levelText.text = nextLevel.name;
        // The level's trophy count (0 to 3) selects its sprite.
        levelReward.GetComponent<Image>().sprite = rewards[nextLevel.TrophiesAwarded];
    }

    public void ClickedPreviousLevelButtion()
    {
        bool atStart = false;
        bool atEnd = false;

        // The same button and sprite updates as in ClickedNextLevelButton, moving one level back.
        Level previousLevel = GameObject.Find("AudioManager").GetComponent<LevelManager>().GetPreviousLevel(ref atStart, ref atEnd);

        if (previousLevel == null)
        {
            return;
        }

        previousButton.SetActive(!atStart);

        if (atEnd)
        {
            nextLevelSprite.GetComponent<Image>().sprite = lockedLevel;
            nextButton.SetActive(false);
        }
        else
        {
            nextLevelSprite.GetComponent<Image>().sprite = lastLevel;
            nextButton.SetActive(true);
        }

        GameObject.Find("AudioManager").GetComponent<LevelManager>().ChangeLevel(previousLevel.name);
        levelText.text = previousLevel.name;
        levelReward.GetComponent<Image>().sprite = rewards[previousLevel.TrophiesAwarded];
    }

    public void ClickedBackButton()
    {
        SceneManager.LoadScene("TitleScreen");
    }

    public void ClickedPlayButton()
    {
        // The persistent ModeManager carries the level name and the mode into GameScene.
        GameObject.Find("ModeManager").GetComponent<LevelPickedScript>().SetPickedLevel(levelText.text);
        GameObject.Find("ModeManager").GetComponent<ModeSelectionScript>().SetModeLevel();
        SceneManager.LoadScene("GameScene");
    }
}
