/*
 * Static game state that survives scene loads. It covers the clock, resources, health, position
 * and ammo. ProcessTime advances the clock and charges one resource per in-game day. Pickups are
 * counted separately until ConfirmResources, so ClearResources can take back an unconfirmed run.
 */
using UnityEngine;

[System.Serializable]
public class GameData {

	public static int daysElapsed;
	public static int hoursElapsed;
	static float timeElapsed;
	public static int playerResource;
	public static float playerHealth = 1;
	public static string playerPos = "Davenport";

	public static int pistolAmmo;
	public static int shotgunAmmo;
	public static int arAmmo;

	public static bool hasWeapon {
		get { return pistolAmmo > 0 || shotgunAmmo > 0 || arAmmo > 0; }
	}

	public static System.Action OnHourElapsed;
	public static System.Action OnAllResourcesDepleted;
	static int resourcesCollected = 0;

	/// <summary>
	/// dur is in in-game hours. At most one hour is counted per call and the rest carries over; for
	/// example, 0.7 + 0.5 gives one hour with 0.2 left.
	/// </summary>
	public static void ProcessTime(float dur) {
		timeElapsed += dur;

		if (timeElapsed >= 1)
        {
			hoursElapsed++;
			timeElapsed -= 1;

            if (OnHourElapsed != null)
                OnHourElapsed();
		}

		// A full day costs one resource and restores health to full.
		if (hoursElapsed >= 24) {
			DepleteResource(1);
			hoursElapsed -= 24;
			daysElapsed++;
			playerHealth = 1;
		}
	}

	public static int GetResourceCount() {
		return playerResource;
	}

	public static int AddResource(ResourcePickUp pickUp) {
		playerResource += pickUp.value;
		// Tracks pickups since the last ConfirmResources so ClearResources can remove them.
		resourcesCollected += pickUp.value;

		Debug.Log("Player picked up " + pickUp.value + " resources. Total: " + playerResource);

		return playerResource;
	}

	public static int DepleteResource(int value) {
		playerResource -= value;

		// Clamps at zero. It notifies listeners each time the count is at or below zero after a
		// deduction.
		if (playerResource <= 0) {
			playerResource = 0;
			if (OnAllResourcesDepleted != null)
				OnAllResourcesDepleted();
		}

		return playerResource;
	}

	public static void ConfirmResources() {
		resourcesCollected = 0;
	}

	/// <summary>
	/// Takes back everything collected since the last ConfirmResources, down to none left.
	/// </summary>
	public static void ClearResources() {
		playerResource -= resourcesCollected;
		if (playerResource < 0)
			playerResource = 0;
		resourcesCollected = 0;
	}

	public static void Reset () {
		playerHealth = 1;
		playerPos = "Davenport";
		playerResource = 0;
		resourcesCollected = 0;
		timeElapsed = 0;
		hoursElapsed = 0;
		daysElapsed = 0;

        // Clears each city's removed-resource list so every pickup comes back.
        foreach(CityData city in CityData.cities.Values)
        {
            city.removedResources.Clear();
        }
	}
}
