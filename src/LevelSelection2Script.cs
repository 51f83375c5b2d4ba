/*
 * Lists the user-made levels. For each Level in LevelManager.userLevels it creates a levelHolder
 * under levelMenu, labels it with the level name, passes the name to its playThisLevelScript and
 * shows a trophy sprite. The "no levels" text is hidden only when at least one level exists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelSelection2Script : MonoBehaviour
{
    public GameObject levelMenu;
    public GameObject levelHolder;
    public Text nolevelsText;

    public Sprite reward1;
    public Sprite reward2;
    public Sprite reward3;
    public Sprite reward4;
    private Sprite[] rewards;

	// Use this for initialization
	void Start ()
    {
        // The array is indexed by TrophiesAwarded, so indices 0 to 3 map to reward1 through
        // reward4.
        rewards = new Sprite[4] {reward1, reward2, reward3, reward4};
        LoadLevels();
    }

    private void LoadLevels()
    {
        List<Level> userLevels = GameObject.Find("AudioManager").GetComponent<LevelManager>().userLevels;
        if (userLevels.Count != 0)
        {
            for (int i = 0; i < userLevels.Count; i++)
            {
                GameObject added = Instantiate(levelHolder);
                added.GetComponent<playThisLevelScript>().levelName = userLevels[i].name;
                added.transform.SetParent(levelMenu.transform);
                // The scale is reset to 1 after parenting, so the holder is not scaled by its
                // parent.
                added.transform.localScale = new Vector3(1, 1, 1);
                added.transform.Find("LevelName").GetComponent<Text>().text = userLevels[i].name;
                int trophiesEarned = userLevels[i].TrophiesAwarded;
                // For example, 2 trophies shows reward3.
                added.transform.Find("Rewards").GetComponent<Image>().sprite = rewards[trophiesEarned];
            }
            nolevelsText.gameObject.SetActive(false);
        }
    }

    public void ClickedBackButton()
    {
        SceneManager.LoadScene("TitleScreen");
    }
}
