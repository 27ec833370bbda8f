using UnityEngine;

public class DoorBehaviour : MonoBehaviour {

	public System.Action OnDoorTriggerEnter;

	// initial state of the game object
	public bool startOpen;

	// collider that should be affected by the trigger
	public Collider2D model;

	// animator that should manage the opening and closing of the door animations
	Animator anim;

	// the key that should be used to toggle the door
	public KeyCode activateKey = KeyCode.Space;

	// whether or not the door is opened
	bool isOpen;

	// whether or not the door can be interacted with
	bool isInteractible;

	// for tap logic:
	int tapCount;
	float maxDoubleTapTime = 0.2f;
	float newTime;

	// time between possible interactions
	float cooldown = 0.5f;

	// Use this for initialization
	void Start () {
		anim = GetComponentInChildren<Animator> ();

		// if the game object is marked to start open
		if (startOpen) {
			isOpen = true;
			model.isTrigger = true;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Input is ignored unless the player is in range and the cooldown has ended.
		if (isInteractible) {
			if (Input.touchCount > 0) {
				// Counts a tap when the latest touch ends.
				if (Input.GetTouch (Input.touchCount - 1).phase == TouchPhase.Ended) {
					tapCount++;
				}

				// The first tap opens a 0.2 second window; a second tap inside it toggles the
				// door.
				if (tapCount == 1) {
					newTime = Time.time + maxDoubleTapTime;
				} else if (tapCount == 2 && Time.time <= newTime) {
					isOpen = !isOpen;
					anim.SetBool ("DoorToggle", isOpen);

					tapCount = 0;

					// Blocks interaction until OnCooldownComplete runs cooldown seconds later.
					isInteractible = false;
					Invoke ("OnCooldownComplete", cooldown);
				}
			}	else	{
					// when player presses the designated key
				if (Input.GetKeyDown (activateKey)) {
					// change door state
					isOpen = !isOpen;
					anim.SetBool ("DoorToggle", isOpen);

					isInteractible = false;
					Invoke ("OnCooldownComplete", cooldown);
				}
			}

			// Before any tap newTime is zero, so nothing expires.
			if (newTime <= 0) {
				return;
			}

			// A single tap that outlives the window is discarded.
			if (Time.time > newTime) {
				tapCount = 0;
			}
		}
	}

	// when player enters within range
	void OnTriggerEnter2D(Collider2D other) {
		// Ignores trigger colliders, so only the player's solid collider counts.
		if (other.isTrigger)
			return;

		if (other.GetComponentInParent <PlayerMovement> ()) {
			isInteractible = true;

			if (OnDoorTriggerEnter != null)
				OnDoorTriggerEnter ();
		}
	}

	// when player leaves range
	void OnTriggerExit2D(Collider2D other) {
        if (other.isTrigger)
            return;

        if (other.GetComponentInParent <PlayerMovement> ()) {
			isInteractible = false;
			// Leaving range cancels a pending cooldown so interaction is not restored while the
			// player is away.
			CancelInvoke ("OnCooldownComplete");
		}
	}

	void OnCooldownComplete() {
		isInteractible = true;
	}
}
