using UnityEngine;
using UnityEngine.SceneManagement;

public class RestartLevelScript : MonoBehaviour
{
  public void ClickedRestartButton()
  {
    // The persistent ModeManager keeps the picked level across the reload, so the restarted scene
    // plays the same level.
    SceneManager.LoadScene("GameScene");
  }
}
