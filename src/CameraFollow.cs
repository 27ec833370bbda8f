/*
 * Each physics step moves the camera a fraction of the gap, maxSpeed times the step length, toward
 * the target's x and y while keeping its own z.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
	public Transform target;
	public float maxSpeed = 5.0f;

	private void FixedUpdate()
	{
		if (target == null)
			return;
		Vector3 destination = new Vector3(target.position.x,
			target.position.y, transform.position.z);
		transform.position = Vector3.Lerp(transform.position, destination,
			maxSpeed * Time.fixedDeltaTime);
	}
}
