/*
 * Swings a statue back and forth between two fixed angles, one swing per accepted Interact call,
 * and shows its state through the gem sprites. It starts at z 90 with a blue gem and the right
 * direction stored. A right swing turns up to 270 and leaves a red gem, a left swing turns back
 * down to 90 and leaves a blue gem, and the gem is white while moving. CurrentlyRotating blocks a
 * new swing until the running one ends, and GameManagerScript reads it before forwarding a tap.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DirectionControlStatueScript : MonoBehaviour, IInteractable
{
    public float rotationSpeed;

    private bool frozen;

    enum RotationDirection { Left, Right }

    public GameObject gemEffect;

    public SpriteRenderer gemSprite;
    public Sprite blueGemSprite;
    public Sprite whiteGemSprite;
    public Sprite redGemSprite;

    public SpriteRenderer gemEffectTop;
    public Sprite blueEffectTop;
    public Sprite redEffectTop;

    public SpriteRenderer gemEffectBottom;
    public Sprite redEffectBottom;
    public Sprite blueEffectBottom;

    public AudioClip rotateToggleSFX;

    enum PossibleColours { Red, White, Blue }

    private RotationDirection currentRotationDirection;

    public bool CurrentlyRotating { get; private set; }

    public bool Frozen
    {
        set
        {
            // StopInteraction is empty here, so freezing does not halt a swing already under way;
            // it only blocks the next one through the check in Interact.
            StopInteraction();
            frozen = value;
        }
    }


    // Use this for initialization
    void Start ()
    {
        GetComponent<AudioSource>().clip = rotateToggleSFX;
        transform.rotation = Quaternion.Euler(Vector3.forward * 90);
        SetGemColour(PossibleColours.Blue);

        frozen = false;
        currentRotationDirection = RotationDirection.Right;

        CurrentlyRotating = false;
    }


    /// <summary>
    /// The direction argument is ignored; the stored currentRotationDirection decides which way the
    /// swing goes.
    /// </summary>
    public void Interact(int direction)
    {
        if (!frozen && !CurrentlyRotating)
        {
            CurrentlyRotating = true;

            if (currentRotationDirection == RotationDirection.Left)
            {
                StartCoroutine(RotateLeft());
            }
            else if (currentRotationDirection == RotationDirection.Right)
            {
                StartCoroutine(RotateRight());
            }
        }
    }

    IEnumerator RotateLeft()
    {
        SetGemColour(PossibleColours.White);
        StartSoundAndDust();

        while (transform.localEulerAngles.z > 90)
        {
            transform.Rotate(Vector3.forward * (-rotationSpeed));
            yield return new WaitForSeconds(0.01f);
        }

        currentRotationDirection = RotationDirection.Right;
        CurrentlyRotating = false;
        SetGemColour(PossibleColours.Blue);
        StopSoundAndDust();
    }

    IEnumerator RotateRight()
    {
        SetGemColour(PossibleColours.White);
        StartSoundAndDust();

        // With rotationSpeed 7 the angle climbs 90, 97 and so on and stops at 272, the first value
        // not below 270; the next left swing starts from there.
        while (transform.localEulerAngles.z < 270)
        {
            transform.Rotate(Vector3.forward * rotationSpeed);
            yield return new WaitForSeconds(0.01f);
        }

        currentRotationDirection = RotationDirection.Left;
        CurrentlyRotating = false;
        SetGemColour(PossibleColours.Red);
        StopSoundAndDust();
    }

    public void StopInteraction()
    {
    }

    private void StartSoundAndDust()
    {
        if (GameObject.Find("AudioManager").GetComponent<AudioSettingsScript>().SoundEnabled)
        {
            GetComponent<AudioSource>().Play();
        }

        if (transform.GetComponentInChildren<ParticleSystem>().isStopped)
        {
            transform.GetComponentInChildren<ParticleSystem>().Play();
        }
    }

    /// <summary>
    /// Unlike starting, stopping does not check the sound setting, so a sound started before the
    /// setting changed still ends.
    /// </summary>
    private void StopSoundAndDust()
    {
        transform.GetComponentInChildren<ParticleSystem>().Stop();
        GetComponent<AudioSource>().Stop();
    }

    /// <summary>
    /// White hides the gem effect object and leaves its top and bottom sprites as they were; blue
    /// and red show it again and set both effect sprites to match the gem.
    /// </summary>
    private void SetGemColour(PossibleColours colour)
    {
        switch (colour)
        {
            case PossibleColours.White:
                gemEffect.SetActive(false);
                gemSprite.sprite = whiteGemSprite;
                break;

            case PossibleColours.Blue:
                gemEffect.SetActive(true);
                gemEffectBottom.sprite = blueEffectBottom;
                gemEffectTop.sprite = blueEffectTop;

                gemSprite.sprite = blueGemSprite;
                break;

            case PossibleColours.Red:
                gemEffect.SetActive(true);
                gemEffectBottom.sprite = redEffectBottom;
                gemEffectTop.sprite = redEffectTop;

                gemSprite.sprite = redGemSprite;
                break;
        }
    }
}
