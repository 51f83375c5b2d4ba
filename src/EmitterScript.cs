/*
 * Turns the emitter's whole object tree one step per Interact call, so GameManagerScript calling
 * it every held frame makes it speed up toward maxRotationSpeed. StopInteraction silences the
 * shared grinding sound and drops the speed to zero for the next hold.
 */
using UnityEngine;

public class EmitterScript : MonoBehaviour, IInteractable
{
	public float rotationIncrement;
	private float currentRotationSpeed;
	public float maxRotationSpeed;
	
	public void Start()
	{
		currentRotationSpeed = 0f;
	}

	public void Interact(int direction)
	{
		currentRotationSpeed += rotationIncrement * Time.deltaTime;
		
		if (currentRotationSpeed > maxRotationSpeed)
		{
			currentRotationSpeed = maxRotationSpeed;
		}
		
		transform.root.Rotate(Vector3.forward * direction * currentRotationSpeed);

		if (GameObject.Find("AudioManager").GetComponent<AudioSettingsScript>().SoundEnabled)
		{
			GameObject.Find("GameManager").GetComponent<GameManagerScript>().PlayEmitterGrindingSound();
		}
	}
	
	public void StopInteraction()
	{
		GameObject.Find("GameManager").GetComponent<GameManagerScript>().StopSoundEffect();
        currentRotationSpeed = 0f;
    }
}
