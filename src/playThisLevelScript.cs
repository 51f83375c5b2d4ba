/*
 * Both buttons record levelName on ModeManager before switching scenes. Play sets level mode and
 * loads GameScene; edit sets edit mode and opens LevelCreator.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class playThisLevelScript : MonoBehaviour
{
  public string levelName;

  public void ClickedPlayButton()
  {
    GameObject.Find("ModeManager").GetComponent<LevelPickedScript>().SetPickedLevel(this.levelName);
    GameObject.Find("ModeManager").GetComponent<ModeSelectionScript>().SetModeLevel();
    SceneManager.LoadScene("GameScene");
  }

  public void ClickedEditButton()
  {
    GameObject.Find("ModeManager").GetComponent<LevelPickedScript>().SetPickedLevel(this.levelName);
    GameObject.Find("ModeManager").GetComponent<ModeSelectionScript>().SetModeEditLevel();
    SceneManager.LoadScene("LevelCreator");
  }
}
