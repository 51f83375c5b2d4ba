/*
 * Spins the object about z by rotationSpeed degrees per frame, not per second.
 */
using UnityEngine;

public class RotateScript : MonoBehaviour 
{
	public float rotationSpeed;

	void Update () 
	{
		transform.Rotate(Vector3.forward * rotationSpeed);
	}
}
