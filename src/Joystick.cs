/*
 * Shows an on-screen stick while input lasts: StartInteract places and shows the background,
 * UpdateInteract moves the track by an offset from that origin, and EndInteract hides both. The
 * object destroys itself at game over.
 */
using UnityEngine;

public class Joystick : MonoBehaviour
{
	public RectTransform track;
	public RectTransform background;
	private Vector2 origin;
	
	void Start()
	{
		// Deactivate Joystick graphics
		background.gameObject.SetActive(false);
		track.gameObject.SetActive(false);

		GameOver.GameOverEvent += OnDeath;
	}

	void OnDestroy()
	{
		// Unsubscribes so the static event keeps no handler on a destroyed object.
		GameOver.GameOverEvent -= OnDeath;
	}

	public void StartInteract(Vector2 origin)
	{
		// Set background position and state
		background.position = origin;
		this.origin = origin;
		background.gameObject.SetActive(true);
		track.gameObject.SetActive(true);
	}

	public void UpdateInteract(Vector2 delta)
	{
		// Set track relative to delta
		track.position = origin + delta;
	}

	public void EndInteract()
	{
		// End input event
		background.gameObject.SetActive(false);
		track.gameObject.SetActive(false);
	}

	void OnDeath()
	{
		Destroy(this.gameObject);
	}
}
