/*
 * Shows as many stage buttons as LevelManager reports unlocked, taken in array order, and clears
 * the current stage before returning to the title screen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StageSelectionScript : MonoBehaviour
{
  public int stagesUnlocked;
  public GameObject[] stageButtons;

  private void Start()
  {
    stagesUnlocked = GameObject.Find("AudioManager").GetComponent<LevelManager>().CheckStagesUnlocked();

    for (int i = 0; i < stagesUnlocked; i++)
    {
      stageButtons[i].SetActive(true);
    }
  }

  public void ClickedBackButton()
  {
    GameObject.Find("AudioManager").GetComponent<LevelManager>().currentStage = null;
    SceneManager.LoadScene("TitleScreen");
  }
}
