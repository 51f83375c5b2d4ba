using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StoneDoorScript : MonoBehaviour
{
    //Bools
    private bool doorClosed;

    //Audio
    public AudioClip moveDoorSFX;

    //Particle Effects
    public ParticleSystem doorDustEffect;

    // Start is called before the first frame update
    void Start()
    {
        doorClosed = true;
    }

    //Open the door
    private void OnMouseDown()
    {
        // OnMouseDown reads the mouse button state again, and the door opens only while the beam
        // finishes the level.
        if (Input.GetMouseButton(0) && GameObject.FindGameObjectWithTag("Begin").GetComponent<MirrorReflectionScript>().CanFinishLevel())
        {
            StartOpenDoor();
        }
    }

    //Start Opening the Door
    public void StartOpenDoor()
    {
        // doorClosed stops another click from starting a second rise or ending the level twice.
        if (doorClosed)
        {
            doorDustEffect.Play();
            //Agnostic Opening Function to allow for multiple doors to open.
            StartCoroutine(OpenOverTime(gameObject, 3.0f));
            doorClosed = false;

            if (GameObject.Find("AudioManager").GetComponent<AudioSettingsScript>().SoundEnabled)
            {
                gameObject.GetComponent<AudioSource>().PlayOneShot(moveDoorSFX);
            }
        }
    }

    //Opening Function
    IEnumerator OpenOverTime(GameObject doorToMove, float durationToMove)
    {
        float elapsedTime = 0.0f;

        Vector2 startingPos = doorToMove.transform.position;
        // The door rises 2 units over the set duration.
        Vector2 endPos = new Vector2(startingPos.x, startingPos.y + 2);

        //Open the Door
        while (elapsedTime < durationToMove)
        {
            doorToMove.transform.position = Vector3.Lerp(startingPos, endPos, 
                                            elapsedTime / durationToMove);
            elapsedTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        // Snaps to the exact end point, because the last lerp step stops below 1.
        doorToMove.transform.position = endPos;

        //Finish the Level
        GameObject.Find("GameManager").GetComponent<GameManagerScript>().FinishThisLevel();
    }
}
