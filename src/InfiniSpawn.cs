/*
 * Each frame while the spawner is below capacity, it picks a random allowed spawn point and
 * requests one zombie within `radius` of it. The allowed points are rebuilt in Start and then
 * every updateAvoidance seconds.
 */
using System.Collections.Generic;
using UnityEngine;

public class InfiniSpawn : MonoBehaviour {

	[Header ("Spawn Properties")]
	public Transform[] spawnPoints;
	public float radius = 10;
	[Header ("Debug Info")]
	public bool showDebug;

	[Header ("Game Properties")]
	public float updateAvoidance = 10;
	public bool avoidPlayer = true;
	Transform playerObj;
	List<Transform> available = new List<Transform>();

	void Start () {
		playerObj = FindObjectOfType <PlayerMovement> ().transform;

		UpdateAvailable ();
		// With a value of 0, the allowed points are computed once and never refreshed.
		if (updateAvoidance == 0)
			return;

		InvokeRepeating ("UpdateAvailable", updateAvoidance, updateAvoidance);
	}
	
	void Update () {
		if (ZombieSpawner.hasReachedCapacity ())
			return;

		if (available.Count == 0)
			return;

		int index = Random.Range (0, available.Count);
		Transform pos = available [index];

		ZombieSpawner.SpawnAt (pos.position, radius);
	}

	/// <summary>
	/// With avoidPlayer set, only points farther than `radius` from the player count, so zombies do
	/// not appear right on top of them. If the player object is gone, refreshing stops and the list
	/// stays empty.
	/// </summary>
	void UpdateAvailable() {
		available.Clear ();

		foreach (Transform trans in spawnPoints) {
			if (playerObj == null) {
				CancelInvoke ();
				return;
			}

			if ((trans.position - playerObj.position).magnitude > radius || !avoidPlayer) {
				available.Add (trans);
			}
		}
	}

	void OnDrawGizmos () {
		if (!showDebug || available == null)
			return;

		foreach (Transform trans in available) {
			Gizmos.DrawWireSphere (trans.position, radius);
		}
	}
}
