using UnityEngine;
using UnityEngine.SceneManagement;
using System.Timers;
using UnityEngine.UI;
using System.Linq;

public class EndOfTimedUI : MonoBehaviour {

	//This has a reference to the tomb text object. This is to get text, based on the 
	//tomb gathered from the time manager script.

	public GameObject TombText;


    //Get the tomb count from the time manager and show it in the tomb text

    void Start()
    {
        // Needs a "TimeManager" object that is still in the scene when this UI starts.
        TombText.GetComponent<Text>().text = GameObject.Find("TimeManager").GetComponent<TimeManagerScript>().GetTombCount().ToString();
    }

	/// <summary>
	/// The new scene starts without the current TimeManager object.
	/// </summary>
	public void ClickedReplay(){
		//Destroy the time manager
		Destroy(GameObject.Find("TimeManager"));
		//Restart the level
		SceneManager.LoadScene("GameScene");
        // LoadScene takes effect at the end of the frame, so this line still runs.
        gameObject.SetActive(false);
    }

	public void ClickedReturnToMain(){
		//Go back to the title screen
		SceneManager.LoadScene("TitleScreen");
	}
}
