/*
 * Spins the object about local Y by rotationSpeed degrees per second.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
	{
	public float rotationSpeed;

	private void FixedUpdate()
		{
		transform.Rotate(0, Time.fixedDeltaTime * rotationSpeed, 0);
		}
	}
