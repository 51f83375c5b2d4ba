using UnityEngine;
using UnityEngine.UI;

public class ColourSelectionButton : MonoBehaviour
{
    //Variables
    public Sprite selectedImage;
    public Sprite deselectedImage;

    //This colour can be the same as the tint(colour) value of the spriteRenderer
    //Find out where the sprite renderer is in the child of the object and change the value to this color
    public Color laserColour;

    public void ResetButton()
    {
        //Change the button to the default image/sprite/whatever its called
        gameObject.GetComponent<Image>().sprite = deselectedImage;
    }

    /// <summary>
    /// Saves the colour as Color.ToString text, the form that AudioSettingsScript.GetPlayersColour
    /// parses back.
    /// </summary>
    public void ClickedSetColourButton()
    {
        //acces the player prefs and save this laser colour to the laser colour dictionary
        PlayerPrefs.SetString("LightColour", laserColour.ToString());
        // behind the scenes debug information
        print("Player Prefs | Light Colour Updated.");

        //Access all of the buttons currently on the screen and reset their globes back to non-selected
        GameObject.Find("LightColour").GetComponent<ClearColourButtonsScript>().ResetButtons();

        //Change the globe to reflect what has now been selected
        gameObject.GetComponent<Image>().sprite = selectedImage;

        //Change the light colour in the game instance
        GameObject.Find("AudioManager").GetComponent<AudioSettingsScript>().SetLightColour(laserColour);
    }
}
