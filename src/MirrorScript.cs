using UnityEngine;

/// <summary>
/// A player-turned mirror statue; each turn and stop is also passed on to every cursed mirror of
/// the level.
/// </summary>
public class MirrorScript : MonoBehaviour, IInteractable
{
    //Mirror Rotation Vairables
    public float rotationIncrement;
    private float currentRotationSpeed;
    public float maxRotationSpeed;

    //Used to disable the Mirror from being clickable / movable
    private bool frozen;

    //Start value set - applies to start of Game
    void Start()
    {
        currentRotationSpeed = 0;

        //Set random Z rotation
        transform.rotation = Quaternion.Euler(Vector3.forward * Random.Range(0, 360));
    }

    //Determines if the Mirror is Frozen or not
    public bool Frozen
    {
        // Stops before storing the value, because StopInteraction does nothing while frozen;
        // freezing cuts off sound and particles at once.
        set { 
            StopInteraction();

            frozen = value;
        }
    }

    //Change Mirror Direction
    public void Interact(int direction)
    {
        if (frozen)
            return;

        //Increment Over Time for Acceleration
        currentRotationSpeed += rotationIncrement * Time.deltaTime;

        // Math Clamp, so it doesnt spin too fast
        if (currentRotationSpeed > maxRotationSpeed)
        {
            currentRotationSpeed = maxRotationSpeed;
        }

        //Rotate the Mirror
        transform.root.Rotate(Vector3.forward * direction * currentRotationSpeed);

        //Play Grinding Sound
        if (GameObject.Find("AudioManager").GetComponent<AudioSettingsScript>().SoundEnabled)
        {
            GameObject.Find("GameManager").GetComponent<GameManagerScript>().PlayGrindingSound();
        }


        //Play Particle Effect (if possible)
        if (transform.GetComponentInChildren<ParticleSystem>().isStopped)
        {
            transform.GetComponentInChildren<ParticleSystem>().Play();
        }

        //Moves any Cursed Mirrors attached to level
        GameObject[] levelCursedMirrors = GameObject.Find("AudioManager").GetComponent<LevelManager>().levelCursedMirrors;

        for (int i = 0; i < levelCursedMirrors.Length; i++)
        {
            // Cursed mirrors are driven with the same direction on every call, even when this
            // mirror is a cursed one.
            levelCursedMirrors[i].GetComponent<IInteractable>().Interact(direction);
        }
    }

    //Stops the Particle Effects used and resets the rotation speed, also for any Cursed Mirrors
    public void StopInteraction()
    {
        if (frozen)
            return;

        currentRotationSpeed = 0;
        transform.GetComponentInChildren<ParticleSystem>().Stop();
        GameObject.Find("GameManager").GetComponent<GameManagerScript>().StopSoundEffect();

        //Stops any Cursed Mirrors attached to level
        GameObject[] levelCursedMirrors = GameObject.Find("AudioManager").GetComponent<LevelManager>().levelCursedMirrors;

        for (int i = 0; i < levelCursedMirrors.Length; i++)
        {
            levelCursedMirrors[i].GetComponent<IInteractable>().StopInteraction();
        }
    }
}
