using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseScreenScript : MonoBehaviour
{
  public void ClickedContinueButton()
  {
    // PauseGame is used to resume, so it switches the paused state rather than only pausing.
    GameObject.Find("GameManager").GetComponent<GameManagerScript>().PauseGame();
  }

  public void ClickedMainMenuButton()
  {
    // The time scale is set back to 1 first, so a paused game does not carry a frozen clock into
    // the title scene.
    Time.timeScale = 1f;
    // The current stage is cleared, as the stage selection's back button does, so that a user level
    // picked later is not looked for in this stage only.
    GameObject.Find("AudioManager").GetComponent<LevelManager>().currentStage = null;
    // A running timed game ends here, as the end screen ends it, so its clock is not carried on.
    Destroy(GameObject.Find("TimeManager"));
    SceneManager.LoadScene("TitleScreen");
  }

}
