/*
 * Reloads GameScene to retry the level under test, or switches ModeManager to edit mode and opens
 * LevelCreator.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TestLevelUIScript : MonoBehaviour
{
    public void ClickedRestartLevel()
    {
        SceneManager.LoadScene("GameScene");
    }

    public void ClickedEditLevel()
    {
        GameObject.Find("ModeManager").GetComponent<ModeSelectionScript>().SetModeEditLevel();
        SceneManager.LoadScene("LevelCreator");
    }
}
