/*
 * Zeroes the time scale and shows its one tutorial canvas.
 */
using UnityEngine;

public class Tutorial4 : MonoBehaviour
{
    public GameObject tutorialCanvas1;

	// Use this for initialization
	void Start ()
    {
        Time.timeScale = 0.0f;
        tutorialCanvas1.SetActive(true);
    }
}
