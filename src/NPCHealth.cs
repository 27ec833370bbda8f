/*
 * Health for an NPC that scales damage by body part, picked at random unless one is given. It
 * tells child components which part was hit by message. On death it raises OnDeath, then
 * deactivates itself three seconds later.
 */
using UnityEngine;

public class NPCHealth : Health
{
	static readonly float[] damageMultiplier =
	{
		1f, // Head
		0.5f, // Torso
		0.25f, // L Arm
		0.25f, // R Arm
		0.25f, // L Leg
		0.25f, // R Leg
	};

	const int HEAD = 0, TORSO = 1, LARM = 2, RARM = 3, LLEG = 4, RLEG = 5;

	public override void Hit(float damage)
	{
		// Integer Random.Range excludes the max, so i runs from 0 to 5, one value per multiplier.
		int i = Random.Range(0, damageMultiplier.Length);
		Hit(damage, i);
	}

	public void Hit(float damage, int target)
	{
		// For example, 20 damage on the torso removes 10 health.
		health -= damage * damageMultiplier[target];
		BroadcastHit(target);
		if (health <= 0)
			Die();
	}

	public delegate void staticEvent();
	public event staticEvent OnDeath, OnSpawn;

	public override void Die()
	{
		Invoke("Deactivate", 3.0f);

		if (OnDeath != null)
			OnDeath();
	}

	void Deactivate()
	{
		gameObject.SetActive(false);
	}

	public override void Reset()
	{
		base.Reset();
		if (OnSpawn != null)
			OnSpawn();
	}

	void BroadcastHit(int i)
	{
		switch (i)
		{
			// DontRequireReceiver lets the hit pass silently when no child handles it.
			case HEAD:	BroadcastMessage("OnEntityHeadHit", SendMessageOptions.DontRequireReceiver); break;
			case TORSO:	BroadcastMessage("OnEntityTorsoHit", SendMessageOptions.DontRequireReceiver); break;
			case LARM:	BroadcastMessage("OnEntityLArmHit", SendMessageOptions.DontRequireReceiver); break;
			case RARM:	BroadcastMessage("OnEntityRArmHit", SendMessageOptions.DontRequireReceiver); break;
			case LLEG:	BroadcastMessage("OnEntityLLegHit", SendMessageOptions.DontRequireReceiver); break;
			case RLEG:	BroadcastMessage("OnEntityRLegHit", SendMessageOptions.DontRequireReceiver); break;
		}
	}
}
