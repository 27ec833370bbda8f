/*
 * Plays this object's Animation on each PlayerHealth.OnPlayerHit. It subscribes in Start and
 * unsubscribes in OnDestroy.
 */
using UnityEngine;

public class HitFeeback : MonoBehaviour
{
    private Animation anim;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animation>();
        PlayerHealth.OnPlayerHit += showFeedback;
    }

    private void OnDestroy()
    {
        PlayerHealth.OnPlayerHit -= showFeedback;
    }

    private void Update()
    {
    }

    void showFeedback()
    {
        anim.Play();
    }
}
