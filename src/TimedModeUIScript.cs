using UnityEngine;
using UnityEngine.UI;

public class TimedModeUIScript : MonoBehaviour
{
    Text timeRemainingText;
    public GameObject replayButton;

    // Start is called before the first frame update
    void Start()
    {
        timeRemainingText = gameObject.transform.Find("TimeRemainingText").GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        // The remaining time is floored, so 4.7 s shows as "4". A negative value shows as a
        // negative number.
        timeRemainingText.text = string.Empty + Mathf.FloorToInt(GameObject.Find("TimeManager").GetComponent<TimeManagerScript>().GetRemainingTime());
    }

    public void ShowReplayButton()
    {
        replayButton.SetActive(true);
    }
}
