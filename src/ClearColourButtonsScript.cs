/*
 * Resets every colour button listed in colourButtons to its deselected sprite, so that only one
 * choice shows as selected.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClearColourButtonsScript : MonoBehaviour
{
    //Variables
    public Button[] colourButtons;

    //Functions
    public void ResetButtons()
    {
        // Each entry must carry a ColourSelectionButton component.
        for (int i = 0; i < colourButtons.Length; i++)
        {
            colourButtons[i].GetComponent<ColourSelectionButton>().ResetButton();
        }
    }


}
