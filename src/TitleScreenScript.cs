/*
 * Sets up the title screen and routes its buttons. Awake shows the mobile or desktop menu. Start
 * asks for a language when none is saved and reapplies any saved ScreenResolution. It also creates
 * AudioManager and ModeManager once, kept across scene loads so that later scenes can find them by
 * name. Each mode button sets ModeManager's mode before loading its scene. The other buttons open
 * the tutorial journal or the options panel, open the Facebook or Twitter page, or quit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TitleScreenScript : MonoBehaviour
{
  public GameObject journalGO;
  public GameObject mobileJournalGO;
  public GameObject audioManagerGO;
  public GameObject modeManagerGO;
  public GameObject desktopOptions;
  public GameObject mobileOptions;
  public Canvas languageWindow;
  public GameObject desktopMenu;
  public GameObject mobileMenu;

  void Awake()
  {
    if (Application.isMobilePlatform)
    {
      mobileMenu.SetActive(true);
    }
    else
    {
      desktopMenu.SetActive(true);
    }
  }
  void Start()
  {

    if (!PlayerPrefs.HasKey("Language"))
    {
      languageWindow.enabled = true;
    }
    if (PlayerPrefs.HasKey("ScreenResolution"))
    {
      // The saved string is the options dropdown text, so "1600x900" splits into 1600 and 900.
      string[] twoNumbers = PlayerPrefs.GetString("ScreenResolution").Split('x');
      bool fullScreen = Screen.fullScreen;
      Screen.SetResolution(int.Parse(twoNumbers[0]), int.Parse(twoNumbers[1]), fullScreen);
    }
    // On a return to this scene the persistent AudioManager is found, so no duplicate managers are
    // made; ModeManager is created only in this same branch.
    if (GameObject.Find("AudioManager") == null)
    {
      GameObject instAudioManager = Instantiate(audioManagerGO);
      instAudioManager.name = "AudioManager";
      DontDestroyOnLoad(GameObject.Find("AudioManager"));

      GameObject instModeManager = Instantiate(modeManagerGO);
      instModeManager.name = "ModeManager";
      DontDestroyOnLoad(GameObject.Find("ModeManager"));
    }
  }

  //=======================PLAY=================================
  public void ClickedPlayLevelSelection()
  {
    GameObject.Find("ModeManager").GetComponent<ModeSelectionScript>().SetModeLevel();
    SceneManager.LoadScene("LevelSelection2");
  }

  public void ClickedAdventureMode()
  {
    GameObject.Find("ModeManager").GetComponent<ModeSelectionScript>().SetModeStages();
    SceneManager.LoadScene("StageSelection");
  }

  public void ClickedTimeAttack()
  {
    GameObject.Find("ModeManager").GetComponent<ModeSelectionScript>().SetModeTimed();
    SceneManager.LoadScene("GameScene");
  }

  //=======================ASSETS=================================

  public void ClickedTutorial()
  {
    if (Application.isMobilePlatform)
    {
      GameObject instJournal = Instantiate(mobileJournalGO);
    }
    else
    {
      GameObject instJournal = Instantiate(journalGO);
    }
  }

  public void ClickedLevelCreator()
  {
    GameObject.Find("ModeManager").GetComponent<ModeSelectionScript>().SetModeCreateLevel();
    SceneManager.LoadScene("LevelCreator");
  }

  public void ClickedOptions()
  {
    // Options are chosen by SystemInfo.deviceType, not by isMobilePlatform as in Awake, so any
    // non-desktop type, such as a console, gets the mobile panel.
    if (SystemInfo.deviceType == DeviceType.Desktop)
    {
      desktopOptions.SetActive(true);
    }
    else
    {
      mobileOptions.SetActive(true);
    }
  }

  //=====================SOCIAL=======================
  public void ClickedFacebook()
  {
    Application.OpenURL("https://www.facebook.com/evritorinteractive/");
  }
  public void ClickedTwitter()
  {
    Application.OpenURL("https://twitter.com/evritorint");
  }

  public void ClickedExit()
  {
    Application.Quit();
  }
}
