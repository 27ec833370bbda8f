/*
 * A spreading noise circle that draws zombies. While it is active, its trigger radius follows
 * intensity, which falls by 10 per second until the object disables itself. A zombie entering it
 * takes this position as its target, unless its current target carries PlayerHealth.
 */
using UnityEngine;

public class NoiseTrigger : MonoBehaviour
{
	// Debug
	const bool showDebug = true;

	public float intensity;
	CircleCollider2D trigger;
	float decay = 10;

	// Start is called before the first frame update
	void Start()
	{
		trigger = GetComponent<CircleCollider2D>();
	}

	// Update is called once per frame
	void Update()
	{
		trigger.radius = intensity;
		// An intensity of 5, for example, lasts half a second.
		intensity -= decay * Time.deltaTime;

		if (intensity <= 0)
			gameObject.SetActive(false);
	}

	void OnTriggerEnter2D(Collider2D collision)
	{
		ZombieBehaviour zombie = collision.GetComponentInParent<ZombieBehaviour>();
		if (zombie != null)
		{
			if (zombie.GetTarget() != null)
				if (zombie.GetTarget().GetComponentInParent<PlayerHealth>())
					return;

			zombie.SetTarget(transform);
		}
	}

	public static NoiseTrigger GenerateNoiseTrigger()
	{
		GameObject obj = new GameObject("Noise Trigger");
		obj.AddComponent<CircleCollider2D>().isTrigger = true;
		obj.AddComponent<NoiseTrigger>();
		// Starts inactive, so no decay runs until it is activated.
		obj.SetActive(false);

		return obj.GetComponent<NoiseTrigger>();
	}

	void OnDrawGizmos()
	{
		Gizmos.DrawWireSphere(this.transform.position, this.intensity);
	}
}
