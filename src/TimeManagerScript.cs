using UnityEngine;

public class TimeManagerScript : MonoBehaviour
{
    /// <summary>
    /// remainingTime counts down from startingTime. tombCount counts how many times extra time has
    /// been added.
    /// </summary>
    float remainingTime;
    public float startingTime;
    int tombCount;

    // Start is called before the first frame update
    void Start()
    {
        remainingTime = startingTime;
        tombCount = 0;
    }

    // Update is called once per frame
    void Update()
    {
        remainingTime -= Time.deltaTime;

        // This fires on every frame once time is below zero, so EndTimedGame is called again each
        // frame.
        if (remainingTime < 0)
        {
            GameObject.Find("GameManager").GetComponent<GameManagerScript>().EndTimedGame();
        }
    }

    public void AddExtraTime(float time)
    {
        // Adding time with less than one second left triggers the close-call stat.
        if (remainingTime < 1)
        {
            GameObject.Find("SteamManager").GetComponent<StatsAndAchievements>().LessThanOneSecondTimedMode();
        }
        remainingTime += time;
        tombCount += 1;
    }
    public float GetRemainingTime()
    {
        return remainingTime;
    }

    public int GetTombCount()
    {
        return tombCount;
    }
}
