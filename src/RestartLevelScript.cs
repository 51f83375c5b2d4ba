using UnityEngine;
using UnityEngine.SceneManagement;

public class RestartLevelScript : MonoBehaviour
{
  public RestartLevelScript()
  {
  }

public void ClickedRestartButton()
  {
    // Keeps the picked-level object alive across the reload, so the restarted scene plays the same
    // level.
    DontDestroyOnLoad(GameObject.Find("LevelPicked"));
    SceneManager.LoadScene("GameScene");
  }
}
