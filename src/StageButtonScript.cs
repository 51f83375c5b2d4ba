using UnityEngine;

/// <summary>
/// Data for a stage button: the display name and the localization key shown when the stage is
/// opened.
/// </summary>
public class StageButtonScript : MonoBehaviour
{
  public string StageName;
  public string KeyToUse;

  // Start is called before the first frame update
  public void Start()
  {
    if (Application.isMobilePlatform)
    {
      // On mobile platforms the first child is switched on.
      transform.GetChild(0).gameObject.SetActive(true);
    }
  }

  public string GetStageName()
  {
    return StageName;
  }

  public string GetThisStageKey()
  {
    return KeyToUse;
  }
}
