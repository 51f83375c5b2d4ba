/*
 * Pauses the game with a time scale of zero and shows the first canvas. Continue hides it, resumes
 * time for half a second, then shows the second canvas and pauses again.
 */
using System.Collections;
using UnityEngine;

public class Tutorial1 : MonoBehaviour
{
    public GameObject tutorialCanvas1;
    public GameObject tutorialCanvas2;

	// Use this for initialization
	void Start ()
    {
        print("Tutorial 1 Started");
        Tutorial1Active();
    }

    void Tutorial1Active()
    {
        Time.timeScale = 0.0f;
        tutorialCanvas1.SetActive(true);
    }

    public void ClickedFirstContinue()
    {
        StartCoroutine(Tutorial2Delay(0.5f));
    }

    IEnumerator Tutorial2Delay(float delay)
    {
        tutorialCanvas1.SetActive(false);
        Time.timeScale = 1.0f;
        // WaitForSeconds runs on scaled time, so time must be resumed first or the wait would not
        // finish.
        yield return new WaitForSeconds(delay);
        tutorialCanvas2.SetActive(true);
        Time.timeScale = 0.0f;
    } 
}
