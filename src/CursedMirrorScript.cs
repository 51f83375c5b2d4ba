/*
 * Turns the whole object tree of a cursed mirror about its z axis while a player holds it, using a
 * coroutine that speeds up toward a cap. It also plays a looping grinding sound through
 * GameManagerScript and runs a child particle system. Interact starts the coroutine once per hold,
 * and StopInteraction ends it and resets the speed; while frozen, both do nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CursedMirrorScript : MonoBehaviour, IInteractable
{
    public float rotationIncrement;
    private float currentRotationSpeed;
    public float maxRotationSpeed;

    private bool interacting;
    private int direction;

    private IEnumerator routine;
    private bool frozen;

    public bool Frozen
    {
        // StopInteraction runs before frozen is set, because once frozen it does nothing and a
        // running turn would never stop.
        set
        {
            StopInteraction();
            frozen = value;
        }
    }

    // Use this for initialization
    void Start()
    {
        currentRotationSpeed = 0f;
        transform.rotation = Quaternion.Euler(Vector3.forward * Random.Range(0, 360));
        interacting = false;
        routine = null;
        frozen = false;
    }

    public void Interact(int direction)
    {
        // Interact is called on every held frame, so this guard keeps a single coroutine per hold.
        if (!interacting && !frozen)
        {
            this.direction = direction;
            routine = TurnOverTime();
            StartCoroutine(routine);
            interacting = true;

            if (GameObject.Find("AudioManager").GetComponent<AudioSettingsScript>().SoundEnabled)
            {
                GameObject.Find("GameManager").GetComponent<GameManagerScript>().PlayGrindingSound();
            }

            if (transform.GetComponentInChildren<ParticleSystem>().isStopped)
            {
                transform.GetComponentInChildren<ParticleSystem>().Play();
            }
        }
    }

    public void StopInteraction()
    {
        if (!frozen && interacting)
        {
            StopCoroutine(routine);
            interacting = false;
            currentRotationSpeed = 0f;
            transform.GetComponentInChildren<ParticleSystem>().Stop();
            GameObject.Find("GameManager").GetComponent<GameManagerScript>().StopSoundEffect();
        }
    }

    IEnumerator TurnOverTime()
    {
        while (true)
        {
            // Speed grows once per tick and is then clamped; with rotationIncrement 5 and a 0.02 s
            // frame it gains 0.1 degrees each tick.
            currentRotationSpeed += rotationIncrement * Time.deltaTime;

            if (transform.GetComponentInChildren<ParticleSystem>().isStopped)
            {
                transform.GetComponentInChildren<ParticleSystem>().Play();
            }
        
            if (currentRotationSpeed > maxRotationSpeed)
            {
                currentRotationSpeed = maxRotationSpeed;
            }

            transform.root.Rotate(Vector3.forward * direction * currentRotationSpeed);
            yield return new WaitForSeconds(0.01f);
        }
    }
	
}
