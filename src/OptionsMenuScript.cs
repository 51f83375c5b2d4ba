/*
 * Drives an options panel. On enable, it fills a dropdown with the screen's distinct resolutions
 * and shows any saved choice. Each frame, it sets the music, sound and windowed button sprites
 * from the shared AudioSettingsScript and from the screen state. The button handlers toggle audio
 * through that object, switch between fullscreen and windowed, and apply the dropdown's chosen
 * resolution. The chosen text is stored in PlayerPrefs under ScreenResolution, which the title
 * screen reapplies at start. The resolution and windowed parts run only when desktopOptions is
 * set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class OptionsMenuScript : MonoBehaviour
{
  public Sprite settingOn;
  public Sprite settingOff;
  public GameObject musicButton;
  public GameObject soundButton;
  public GameObject windowedButton;
  public Dropdown resoDropdown;
  public bool desktopOptions;

  private void OnEnable()
  {
    if (desktopOptions)
    {
      List<string> resoPossibles = new List<string>();
      Resolution[] res = Screen.resolutions;
      foreach (Resolution reso in res)
      {
        // Each entry is a "widthxheight" string. Screen.resolutions can list one size several
        // times at different refresh rates, so Distinct keeps each size once; for example, two
        // 1920x1080 modes give one entry.
        resoPossibles.Add(string.Format("{0}x{1}", reso.width, reso.height));
      }
      List<string> resos = resoPossibles.Distinct().ToList();
      // AddOptions appends to the list, so the old entries are cleared first and each size is
      // listed once however often the panel is enabled.
      resoDropdown.ClearOptions();
      resoDropdown.AddOptions(resos);
      if (PlayerPrefs.HasKey("ScreenResolution"))
      {
        // Only the label text is replaced with the saved string; the dropdown's selected index is
        // left as it is.
        resoDropdown.transform.Find("Label").GetComponent<Text>().text = PlayerPrefs.GetString("ScreenResolution");
      }
    }
  }

  private void Update()
  {
    if (GameObject.Find("AudioManager").GetComponent<AudioSettingsScript>().MusicEnabled)
    {
      musicButton.GetComponent<Image>().sprite = settingOn;
    }
    else
    {
      musicButton.GetComponent<Image>().sprite = settingOff;
    }
    if (GameObject.Find("AudioManager").GetComponent<AudioSettingsScript>().SoundEnabled)
    {
      soundButton.GetComponent<Image>().sprite = settingOn;
    }
    else
    {
      soundButton.GetComponent<Image>().sprite = settingOff;
    }
    if (desktopOptions)
    {
      if (Screen.fullScreen)
      {
        // The button shows "on" for windowed mode, so fullscreen maps to the off sprite.
        windowedButton.GetComponent<Image>().sprite = settingOff;
      }
      else
      {
        windowedButton.GetComponent<Image>().sprite = settingOn;
      }
    }
  }
  public void ClickedMusicButton()
  {
    GameObject.Find("AudioManager").GetComponent<AudioSettingsScript>().ToggleMusic();
  }
  public void ClickedSoundButton()
  {
    GameObject.Find("AudioManager").GetComponent<AudioSettingsScript>().ToggleSound();
  }
  public void ClickedWindowedButton()
  {
    if (Screen.fullScreen)
    {
      // Leaving fullscreen keeps the current display's width and height and only turns fullscreen
      // off.
      Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, false);
    }
    else
    {
      Screen.fullScreen = true;
    }
  }
  public void ChangeResolutionTrigger()
  {
    // The option text is split at 'x', so "1280x720" gives 1280 and 720; the current fullscreen
    // state is kept when the size is applied.
    string[] twoNumbers = resoDropdown.options[resoDropdown.value].text.Split('x');
    bool fullScreen = Screen.fullScreen;
    Screen.SetResolution(int.Parse(twoNumbers[0]), int.Parse(twoNumbers[1]), fullScreen);
    PlayerPrefs.SetInt("SavedResolution", 0);
    PlayerPrefs.SetString("ScreenResolution", resoDropdown.options[resoDropdown.value].text);
  }
}
