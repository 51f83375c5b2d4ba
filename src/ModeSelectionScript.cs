/*
 * Stores the current game mode as a string for other scripts to read. The literals must match the
 * ones compared elsewhere, such as "editLevel" in LevelCreatorUIScript and "playLevel" in
 * MobileTutorialScript.
 */
using UnityEngine;

public class ModeSelectionScript : MonoBehaviour
{
    public string selectedMode;

    public void SetModeTimed()
    {
        selectedMode = "timed";
        Debug.Log("Entered timed Mode");
    }

    public void SetModeStages()
    {
        selectedMode = "stages";
        Debug.Log("Entered stage mode");
    }

    public void SetModeLevel()
    {
        selectedMode = "playLevel";
        Debug.Log("Entered playLevel Mode");
    }

    public void SetModeEditLevel()
    {
        selectedMode = "editLevel";
        Debug.Log("Entered editLevel Mode");
    }

    public void SetModeCreateLevel()
    {
        selectedMode = "createLevel";
        Debug.Log("Entered createLevel Mode");
    }

    public void SetModeTestLevel()
    {
        selectedMode = "testLevel";
        Debug.Log("Entered testLevel Mode");
    }

    public string GetMode()
    {
        return selectedMode;
    }
}
