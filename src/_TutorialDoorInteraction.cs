/*
 * Shows the door tutorial prompts once. It subscribes to every door's trigger event. The first
 * time the player reaches any door, it shows all the prompts, detaches from every door and removes
 * itself.
 */
using UnityEngine;

public class _TutorialDoorInteraction : MonoBehaviour {

	DoorBehaviour[] doors;
	public GameObject[] TutorialPrompt;

	// Use this for initialization
	void Start () {
		doors = FindObjectsOfType<DoorBehaviour> ();

		foreach (DoorBehaviour door in doors)
		{
			door.OnDoorTriggerEnter += PromptDoorInteraction;
		}
	}

	void PromptDoorInteraction()
	{
		foreach (GameObject prompt in TutorialPrompt)
		{
			prompt.SetActive (true);
		}

		foreach (DoorBehaviour door in doors)
		{
			door.OnDoorTriggerEnter -= PromptDoorInteraction;
		}

		Destroy (this);
	}
}
