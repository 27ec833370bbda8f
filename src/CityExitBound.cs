/*
 * Loads the overview map scene when the player's solid collider enters this trigger. Trigger
 * colliders are ignored.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CityExitBound : MonoBehaviour {

    public string overviewMap;

	void OnTriggerEnter2D(Collider2D other) {

        if (other.isTrigger)
            return;

        if (other.GetComponentInParent<PlayerMovement>()) {
			SceneManager.LoadScene (overviewMap);
		}
	}
}
