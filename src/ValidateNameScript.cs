/*
 * Each frame, enables the new-level name button only while the typed name matches no user level
 * name, ignoring case.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ValidateNameScript : MonoBehaviour
{
  public Text enteredName;
  public Button nameNewTombButton;
  List<Level> userLevels;

  // Start is called before the first frame update
  void Start()
  {
    userLevels = GameObject.Find("AudioManager").GetComponent<LevelManager>().userLevels;
  }

  // Update is called once per frame
  void Update()
  {
    if (userLevels.Count != 0)
    {
      // The loop stops at the first match with the button disabled; otherwise every comparison
      // leaves it enabled. For example, "Tomb" against an existing "tomb" disables it.
      for (int i = 0; i < userLevels.Count; i++)
      {
        if (enteredName.text.ToLower().Equals(userLevels[i].name.ToLower()))
        {
          nameNewTombButton.interactable = false;
          print("Found a level with the same name, set button to false");
          break;
        }
        else
        {
          nameNewTombButton.interactable = true;
        }
      }
    }
    else
    {
      nameNewTombButton.interactable = true;
    }
  }
}
