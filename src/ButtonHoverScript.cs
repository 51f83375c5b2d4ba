using UnityEngine;

public class ButtonHoverScript : MonoBehaviour {

    public AudioClip mouseHoverSFX;


    //This is for the audio sfx of the hover sound

    public void PlayHoverSound()
    {
        //Check if game is muted
        if (GameObject.Find("AudioManager").GetComponent<AudioSettingsScript>().SoundEnabled)
        {
            //play the sound that has been assigned with the AudioManager object
            GameObject.Find("AudioManager").GetComponent<AudioSource>().PlayOneShot(mouseHoverSFX);
        }
    }
}
