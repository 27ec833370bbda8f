using UnityEngine;

/// <summary>
/// Right-drag pans this transform; bounds are offsets from its starting position.
/// </summary>
public class PanMapView : MonoBehaviour
{
	public Vector2 minBound;
	public Vector2 maxBound;
	public float speed;
	private Vector3 origin;

	// Start is called before the first frame update
	void Start()
	{
		// Turns the offset bounds into world coordinates once, so they stay fixed while the view
		// moves.
		minBound += (Vector2)transform.position;
		maxBound += (Vector2)transform.position;
	}

	// Update is called once per frame
	void Update()
	{
		if (Input.GetMouseButtonDown(1))
			origin = Input.mousePosition;

		if (Input.GetMouseButton(1))
		{
			Vector3 distance = Input.mousePosition - origin;
			Vector3 dest = transform.position + distance;

			// Enforce bounds
			if (dest.x < minBound.x)
				dest.x = minBound.x;
			if (dest.x > maxBound.x)
				dest.x = maxBound.x;
			if (dest.y < minBound.y)
				dest.y = minBound.y;
			if (dest.y > maxBound.y)
				dest.y = maxBound.y;

			// Move to dest
			transform.position = dest;
			// Resetting origin each frame makes the move per-frame mouse delta, not total drag
			// distance.
			origin = Input.mousePosition;
		}
	}
}
