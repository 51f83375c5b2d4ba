/*
 * Runs the play-mode HUD. Each frame it shows the emitter's reflection count against the
 * GameManager's mirror count, and it also shows the replay button on request and restarts by
 * reloading the active scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelModeUIScript : MonoBehaviour
{
    Text mirrorsUsedText;

    public GameObject replayButton;

	// Use this for initialization
	void Start () {
        // Looked up once among the children by name.
        mirrorsUsedText = gameObject.transform.Find("MirrorsUsedText").GetComponent<Text>();
	}

    // Update is called once per frame
    void Update()
    {
        // Rebuilt every frame, for example "3/5" for 3 reflections out of 5 mirrors.
        mirrorsUsedText.text = GameObject.FindGameObjectWithTag("Begin").GetComponent<MirrorReflectionScript>().GetReflectionCount() + 
            "/" + GameObject.Find("GameManager").GetComponent<GameManagerScript>().GetMirrorCount();
    }

    public void ShowReplayButton()
    {
        replayButton.SetActive(true);
    }

    public void ClickedRestartThisLevel()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
