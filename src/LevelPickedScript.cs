/*
 * Holds the chosen level name on the ModeManager object, set by the level menus and the editor and
 * read when the editor loads a level.
 */
using UnityEngine;

public class LevelPickedScript : MonoBehaviour
{
    public string pickedLevel;

	// Use this for initialization
	void Start () {
        // Start resets the name to empty, so a value set before this component starts is
        // overwritten.
        pickedLevel = string.Empty;
	}

    public void SetPickedLevel(string chosenLevelName)
    {
        pickedLevel = chosenLevelName;
    }

    public string GetPickedLevel()
    {
        return pickedLevel;
    }
}
