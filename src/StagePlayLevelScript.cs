/*
 * Plays the level named by the sibling LevelName text: it records the name on ModeManager, sets
 * level mode and loads GameScene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StagePlayLevelScript : MonoBehaviour
{
  public void ClickedPlayLevel()
  {
    GameObject.Find("ModeManager").GetComponent<LevelPickedScript>().SetPickedLevel(transform.parent.Find("LevelName").GetComponent<Text>().text);
    GameObject.Find("ModeManager").GetComponent<ModeSelectionScript>().SetModeLevel();
    SceneManager.LoadScene("GameScene");
  }
}
