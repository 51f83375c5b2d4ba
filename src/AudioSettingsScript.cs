using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Holds the sound, music and light colour settings and reads them back from PlayerPrefs. Music
/// plays through the AudioSource on this same object.
/// </summary>
public class AudioSettingsScript : MonoBehaviour
{
    Color lightColour;

    //Checking if audio clips are being played
    public bool SoundEnabled { get; private set; }
    public bool MusicEnabled { get; private set; }


    /// <summary>
    /// If a key is missing, its setting defaults to on. A stored 1 reads as on, and any other
    /// stored value reads as off.
    /// </summary>
    private void Awake()
    {      
        //Check if there is an existing setting
        if (!PlayerPrefs.HasKey("SoundPlaying"))
        {
            //There is no setting, set default values
            SoundEnabled = true;
        }
        else
        {
            //If there is, then set the values
            SoundEnabled = (PlayerPrefs.GetInt("SoundPlaying") == 1) ? true : false;
        }

        //Check if there is an existing setting
        if (!PlayerPrefs.HasKey("MusicPlaying"))
        {
            //There is no setting, set default values
            MusicEnabled = true;
        }
        else
        {
            //If there is, then set the values
            MusicEnabled = (PlayerPrefs.GetInt("MusicPlaying") == 1) ? true : false;
        }


        //Use the saved light colour if there is one, otherwise default to white
        if (PlayerPrefs.HasKey("LightColour"))
        {
            // The stored string has the form written by Color.ToString, which
            // ColourSelectionButton saves.
            GetPlayersColour();
        }
        else
        {
            // With no saved colour the light is white, and nothing is written to PlayerPrefs.
            SetLightColour(new Color32(255, 255, 255, 255));
        }

        //if the music is enabled, start it.
        if (MusicEnabled)
        {
            // Music only starts here if the saved setting allows it. Otherwise it waits for
            // ToggleMusic.
            gameObject.GetComponent<AudioSource>().Play();
        }

    }


    /// <summary>
    /// This only changes the flag and the pref and stops nothing. Each sound effect must check
    /// SoundEnabled before it plays.
    /// </summary>
    public void ToggleSound()
    {   
        if (SoundEnabled)
        {
            //Mute the audio sfx
            PlayerPrefs.SetInt("SoundPlaying", 0);
            print("Player Prefs | SoundPlaying is now off.");
            SoundEnabled = false;
        }
        else
        {
            //Unmute the SFX
            PlayerPrefs.SetInt("SoundPlaying", 1);
            print("Player Prefs | SoundPlaying is now on.");
            SoundEnabled = true;
        }

    }


    /// <summary>
    /// The source is stopped or started before the pref is saved, so the audio matches the new
    /// setting at once.
    /// </summary>
    public void ToggleMusic()
    {
        if (MusicEnabled)
        {
            //Mute music
            gameObject.GetComponent<AudioSource>().Stop();
            //save player decision
            PlayerPrefs.SetInt("MusicPlaying", 0);
            print("Player Prefs | MusicPlaying is now off.");
            MusicEnabled = false;

        }
        else
        {
            //resume the music
            gameObject.GetComponent<AudioSource>().Play();
            //save player decision
            PlayerPrefs.SetInt("MusicPlaying", 1);
            print("Player Prefs | MusicPlaying is now on.");
            MusicEnabled = true;
        }


    }


    public Color GetLightColour()
    {
        return lightColour;
    }
    

    public void GetPlayersColour()
    {
        //Get the colour out of the string and split it up so we can put it in a color object
        string col = PlayerPrefs.GetString("LightColour");

        //remove the RGBA( and make into an array split up in the commas
        col = col.Replace("RGBA(", string.Empty);
        col = col.Replace(")", string.Empty);
        string[] colArray = col.Split(","[0]);

        Color ColourAsColour = Color.black;

        //convert the string array into a color, notice that only 4 pieces so skips the spacebar bit
        for (int i = 0; i < 4; i++)
        {
            // The Color indexer maps 0 to 3 onto r, g, b and a. Parsing with the invariant culture
            // keeps '.' as the decimal mark.
            ColourAsColour[i] = (float)System.Convert.ToDouble(colArray[i], System.Globalization.CultureInfo.InvariantCulture);
        }

        SetLightColour(ColourAsColour);
    }


    public void SetLightColour(Color chosenColour)
    {
        lightColour = chosenColour;
    }



}
