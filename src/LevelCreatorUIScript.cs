/*
 * Drives the level editor's side panel. Start shows the mobile toggle, adds to the level-created
 * stat, fills the stage dropdown in the editor, and in editLevel mode hides the name prompt and
 * loads the picked level into LevelCreatorManager. UiOpen records whether the panel is open;
 * LevelCreatorManager reads it to block placement clicks, and Update shows or hides the buttons to
 * match it. ValidateLevel checks the scene's tags to decide whether saving and testing are
 * allowed. Save delegates to LevelCreatorManager and then reloads LevelManager's lists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelCreatorUIScript : MonoBehaviour
{

    public GameObject uiButtons;
    public GameObject panelButton;
    public GameObject panel;
    public Text enteredName;
    public GameObject enterNamePanel;
    public GameObject stageDropDownBox;
    public Text validationText1;
    public Text validationText2;
    public Text validationText3;
    public Text validationText4;
    public Button testButton;
    public Button saveButton;
    public GameObject toggleButton;

    /// <summary>
    /// LevelCreatorManager.Update reads this value to suppress grid clicks while the panel is open.
    /// </summary>
    public bool UiOpen { get; private set; }

    // Use this for initialization
    void Start()
    {
        UiOpen = false;
        if (Application.isMobilePlatform)
        {
            toggleButton.SetActive(true);
        }

        // The stat is incremented each time this scene's UI starts.
        GameObject.Find("SteamManager").GetComponent<StatsAndAchievements>().AddLevelCreated();

        if (Application.isEditor)
        {
            stageDropDownBox.SetActive(true);
            List<Stage> stages = GameObject.Find("AudioManager").GetComponent<LevelManager>().stages;
            List<string> options = new List<string>();
            
            // SaveLevel upper-cases the caption and compares it with "CUSTOM LEVEL", so this first
            // option marks a user level.
            options.Add("Custom Level");

            for (int i = 0; i < stages.Count; i++)
            {
                options.Add(stages[i].name);
            }

            stageDropDownBox.GetComponent<Dropdown>().AddOptions(options);
        }
        else
        {
            stageDropDownBox.SetActive(false);
        }

        GameObject modeManager = GameObject.Find("ModeManager");
        // In edit mode no name is asked for, and the level picked earlier is loaded directly.
        if (modeManager.GetComponent<ModeSelectionScript>().GetMode() == "editLevel")
        {
            enterNamePanel.SetActive(false);
            GameObject.Find("LevelCreatorManager").GetComponent<LevelCreatorManager>().LoadLevel(modeManager.GetComponent<LevelPickedScript>().GetPickedLevel());
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Applied every frame. The x scale of -1 mirrors the panel button while the panel is open.
        if (UiOpen)
        {
            uiButtons.SetActive(true);
            panelButton.transform.localScale = new Vector3(-1, 1, 1);
        }
        else
        {
            uiButtons.SetActive(false);
            panelButton.transform.localScale = new Vector3(1, 1, 1);
        }
    }

    public void ClickedPanelToggle()
    {
        if (UiOpen)
        {
            UiOpen = false;
            // Closing moves the panel to local x 2055 and opening moves it to 960. Validation then
            // reruns, so the save and test buttons match the current tiles.
            panel.transform.localPosition = new Vector3(2055, 0, 0);
        }
        else
        {
            UiOpen = true;
            panel.transform.localPosition = new Vector3(960, 0, 0);
        }

        ValidateLevel();
    }

    public void ClickedSaveButton()
    {
        GameObject.Find("LevelCreatorManager").GetComponent<LevelCreatorManager>().SaveLevel();
        //update new level
        GameObject.Find("AudioManager").GetComponent<LevelManager>().LoadAll();
    }

    public void ClickedTestButton()
    {
        // The level is saved before GameScene is loaded in testLevel mode.
        ClickedSaveButton();
        GameObject.Find("ModeManager").GetComponent<ModeSelectionScript>().SetModeTestLevel();
        SceneManager.LoadScene("GameScene");
    }

    public void ClickedYesButton()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void ClickedMainMenuButton()
    {
        GameObject.Find("AudioManager").GetComponent<LevelManager>().LoadAll();
        SceneManager.LoadScene("TitleScreen");
    }

    public void ClickedStartFreshLevel()
    {
        // An empty name is ignored. A valid name starts the level and opens the panel.
        if (!string.IsNullOrEmpty(enteredName.text))
        {
            GameObject.Find("LevelCreatorManager").GetComponent<LevelCreatorManager>().SetNewLevelName(enteredName.text);
            enterNamePanel.SetActive(false);
            ClickedPanelToggle();
        }
    }

    public string GetStageName()
    {
        // Outside the editor the dropdown is hidden and this stays empty.
        string stageName = string.Empty;

        if (Application.isEditor)
        {
            stageName = stageDropDownBox.GetComponent<Dropdown>().captionText.text;
        }

        return stageName; 
    }

    public void ValidateLevel()
    {
        // The checks run in order: emitter, end, mirror, then, on mobile only, toggle. The first
        // missing tag shows its message and disables both buttons. For example, with a start and a
        // mirror but no end, only validationText2 is shown.
        validationText1.enabled = false;
        validationText2.enabled = false;
        validationText3.enabled = false;
        validationText4.enabled = false;

        if(GameObject.FindGameObjectWithTag("Emitter") == null)
        {
            validationText1.enabled = true;
            testButton.interactable = false;
            saveButton.interactable = false;
        }
        else if (GameObject.FindGameObjectWithTag("End") == null)
        {
            validationText2.enabled = true;
            testButton.interactable = false;
            saveButton.interactable = false;
        } else if (GameObject.FindGameObjectWithTag("Mirror") == null)
        {
            validationText3.enabled = true;
            testButton.interactable = false;
            saveButton.interactable = false;
        } else if(Application.isMobilePlatform && GameObject.FindGameObjectWithTag("Toggle") == null)
        {
            validationText4.enabled = true;
            testButton.interactable = false;
            saveButton.interactable = false;
        } else
        {
            testButton.interactable = true;
            saveButton.interactable = true;
        }
    }
        
}
