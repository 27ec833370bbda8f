/*
 * Player version of Health. It starts from GameData.playerHealth and, when AffectSpeed is set,
 * scales movement speed by health. It shows health as a floating percentage, raises the static
 * OnPlayerHit after each hit and OnPlayerDeath from Die, and stores health back to GameData on
 * destroy.
 */
using UnityEngine;

public class PlayerHealth : Health
{
    public delegate void staticEvent();

    public static event staticEvent OnPlayerHit;
    public static event staticEvent OnPlayerDeath;

    public bool AffectSpeed;    

    private PlayerMovement pm;

    private void Start()
    {
        health = GameData.playerHealth;
        pm = GetComponent<PlayerMovement>();

        if (AffectSpeed)
        {
            pm.modSpeed(health);
            FloatingTextPool.ShowText(transform, "Health: " + Mathf.RoundToInt(health * 100) + " / 100", 10);
        }
    }

    private void OnDestroy()
    {
        // Only a positive value is stored, so after a death GameData keeps the earlier value.
        if(health > 0) GameData.playerHealth = health;
    }

    public override void Hit(float damage)
    {
        if (!enabled) { return; } // dont take damage if you are already dead
        // Damage arrives in hundredths of the bar, so a hit of 25 passes 0.25 to base.Hit.
        base.Hit(damage * 0.01f);   // damage normalized to health bar
        if (AffectSpeed)
        {
            pm.modSpeed(health);
        }

        FloatingTextPool.ShowText(transform, "Health: " + Mathf.RoundToInt(health * 100) + " / 100", 10);

        if (OnPlayerHit != null)
        {
            OnPlayerHit();
        }
    }

    public override void Die()
    {
        GetComponent<PlayerAttack>().enabled = false;
        // Once this component is disabled, Hit returns early, so no more damage or hit events
        // follow a death.
        enabled = false;
        if (OnPlayerDeath != null)
        {
            OnPlayerDeath();
        }
    }
}
