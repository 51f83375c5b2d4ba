/*
 * Spins the level's goal orb every frame and, while the beam's CanFinishLevel check passes, shows
 * the overlay and lighting and spins faster.
 */
using UnityEngine;

public class LaserEndScript : MonoBehaviour
{
    public GameObject orbOverlay;
    public GameObject orbLighting;

    private GameObject orb;
    public float orbRotationSpeed;
    public float orbSpeedIncrease;

    float currentRotationSpeed;

    // Start is called before the first frame update
    void Start()
    {
        currentRotationSpeed = orbRotationSpeed;
        orb = gameObject.transform.Find("Orb").gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        orb.transform.Rotate(Vector3.forward * currentRotationSpeed);

        if (GameObject.FindGameObjectWithTag("Begin").GetComponent<MirrorReflectionScript>().CanFinishLevel())
        {
            orbOverlay.SetActive(true);
            orbLighting.SetActive(true);

            // Speed is rebuilt from the base each frame, so the increase never accumulates: base 2
            // plus increase 3 gives 5 while finishable, and 2 again once not.
            currentRotationSpeed = orbRotationSpeed + orbSpeedIncrease;
        }
        else
        {
            orbOverlay.SetActive(false);
            orbLighting.SetActive(false);

            currentRotationSpeed = orbRotationSpeed;
        }   
    }
}
