/*
 * The first hit that leaves health at or below 0.5 shows a taunt with weight 50. That outweighs
 * the weight-10 health text, and the handler then unsubscribes so the taunt never repeats.
 */
using UnityEngine;

public class PlayerHealthTaunt : MonoBehaviour
{
    private PlayerHealth ph;

    void Start()
    {
        ph = GetComponent<PlayerHealth>();
        PlayerHealth.OnPlayerHit += OnHit;
    }

    void OnHit()
    {
        if(ph.health <= 0.5f)
        {
            FloatingTextPool.ShowText(transform, "RUN FOR YOUR LIFE!", 50);
            PlayerHealth.OnPlayerHit -= OnHit;
        }
    }
}
