/*
 * Fills a stage's level list whenever the panel is enabled. OnEnable reads the stage name from the
 * button that the event system has selected. It copies that button's display text and localization
 * key into the StageName label. loadLevels then looks the stage up in LevelManager, records it as
 * currentStage, clears the old entries and builds one entry per level, each with its trophy
 * sprite. The name OASIS lists the user levels and leaves the current stage null.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StageLevelSelectionScript : MonoBehaviour
{
  public GameObject levelHolder;
  public GameObject levelGO;
  public Sprite[] rewards;

  string stageName;

  private void Start()
  {
    stageName = string.Empty;
  }

  private void OnEnable()
  {
    GameObject.Find("backStump").SetActive(false);
    stageName = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name;
    GameObject.Find("StageName").GetComponent<Text>().text = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.GetComponent<StageButtonScript>().GetStageName();
    GameObject.Find("StageName").GetComponent<SunCubeStudio.Localization.UILocalization>().Key = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.GetComponent<StageButtonScript>().GetThisStageKey();
    loadLevels();
  }

  void loadLevels()
  {

    // Upper-casing lets the OASIS test and GetStage use the same key whatever case the button name
    // has.
    string s = stageName.ToUpper();

    Stage stage = null;
    List<Level> levels;
    if (s == "OASIS")
    {
      stage = null;
      levels = GameObject.Find("AudioManager").GetComponent<LevelManager>().userLevels;
    }
    else
    {
      stage = GameObject.Find("AudioManager").GetComponent<LevelManager>().GetStage(s);
      levels = stage.levels;
    }
    GameObject.Find("AudioManager").GetComponent<LevelManager>().currentStage = stage;

    // The old entries are destroyed so that re-enabling the panel does not stack a second list.
    foreach (Transform child in levelHolder.transform)
    {
      Destroy(child.gameObject);
    }

    if (levels.Count != 0)
    {
      for (int i = 0; i < levels.Count; i++)
      {
        GameObject instLevel = Instantiate(levelGO);
        instLevel.transform.SetParent(levelHolder.transform);
        instLevel.transform.localScale = new Vector3(1, 1, 1);
        instLevel.transform.Find("LevelName").GetComponent<Text>().text = levels[i].name;

        int awardHolderVal = levels[i].TrophiesAwarded;

        // TrophiesAwarded indexes rewards directly, so it must lie within the array; 0 picks the
        // first sprite.
        instLevel.transform.Find("AwardHolder").GetComponent<Image>().sprite = rewards[awardHolderVal];

        // The first level is always open. A later level is shown locked while the one before it
        // has zero trophies; for example, trophies 2, 0, 0 lock only the third level.
        if (i != 0)
        {
          if (levels[i - 1].TrophiesAwarded == 0)
          {
            instLevel.transform.Find("LockedOverlay").GetComponent<Image>().enabled = true;
            instLevel.transform.Find("LockedOverlay").GetComponent<LockedLevelTextScript>().UnlockText();
          }
        }
      }

    }
  }
}
