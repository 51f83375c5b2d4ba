/*
 * Chooses a mobile tutorial to run. After a one-second delay it reads the stage and level from
 * GameManager and the mode from ModeManager, and on a mobile platform in playLevel mode on a
 * built-in level it enables one of four tutorial components. Otherwise it destroys its own object.
 * ClickedCloseTutorial resumes time and removes the object.
 */
using System.Collections;
using UnityEngine;

public class MobileTutorialScript : MonoBehaviour
{
    private GameManagerScript gms;
    private ModeSelectionScript mms;

	// Use this for initialization
	void Start ()
    {
        StartCoroutine(StartDelay(1.0f));
	}

    IEnumerator StartDelay(float delay)
    {
        // Waits the given delay, which lets the game scene's managers get set up first.
        yield return new WaitForSeconds(delay);
        gms = GameObject.Find("GameManager").GetComponent<GameManagerScript>();
        mms = GameObject.Find("ModeManager").GetComponent<ModeSelectionScript>();
        if (Application.isMobilePlatform)
        {
            if (gms.IsCurrentLevelBuiltIn() && mms.GetMode() == "playLevel")
            {
                print(gms.GetCurrentStage());
                print(gms.GetCurrentLevelName());
                // The stage plus one is compared with 1, 3, 4 and 5. For example, stage value 0
                // with level name "1" starts tutorial 1, while stage value 1 has no tutorial and
                // falls through to Destroy.
                if((gms.GetCurrentStage() + 1 == 1 && gms.GetCurrentLevelName() == "1"))
                {
                    StartTutorial(1);
                }
                else if(gms.GetCurrentStage() + 1 == 3 && gms.GetCurrentLevelName() == "1")
                {
                    StartTutorial(2);
                }
                else if (gms.GetCurrentStage() + 1 == 4 && gms.GetCurrentLevelName() == "1")
                {
                    StartTutorial(3);
                }
                else if (gms.GetCurrentStage() + 1 == 5 && gms.GetCurrentLevelName() == "1")
                {
                    StartTutorial(4);
                }
                else
                {
                    Destroy(gameObject);
                }
            }
            else
            {
                Destroy(gameObject);
            }
        } else
        {
            Destroy(gameObject);
        }
    }

    private void StartTutorial(int whichTutorial)
    {
        // Enabling a disabled tutorial component lets its Start run, which pauses time and shows
        // its canvas.
        switch (whichTutorial)
        {
            case 1:
                transform.GetComponent<Tutorial1>().enabled = true;
                break;
            case 2:
                transform.GetComponent<Tutorial2>().enabled = true;
                break;
            case 3:
                transform.GetComponent<Tutorial3>().enabled = true;
                break;
            case 4:
                transform.GetComponent<Tutorial4>().enabled = true;
                break;
        }
    }

    public void ClickedCloseTutorial()
    {
        // Restores the time scale the tutorials set to zero before removing the object.
        Time.timeScale = 1.0f;
        Destroy(gameObject);
    }
}
