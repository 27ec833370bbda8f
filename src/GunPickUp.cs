/*
 * When the player's solid collider touches it, it gives the weapon and ammo to the player and
 * destroys itself. The tutorial prompt appears only if the player still has no ammo in any weapon
 * afterwards.
 */
using UnityEngine;

public class GunPickUp : MonoBehaviour {
	public GameObject TutorialPrompt;

	public PlayerAttack player;
	public PlayerWeapon type;
	public int ammo;

	void OnTriggerEnter2D(Collider2D other) {        
		if (other.isTrigger)
			return;

		if (other.GetComponentInParent <PlayerMovement> ()) {
			player.PickUpWeapon (type, ammo);
			if (TutorialPrompt != null && !GameData.hasWeapon)
			{
				TutorialPrompt.SetActive(true);
			}

			Destroy (gameObject);
		}
	}
}
