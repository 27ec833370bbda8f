/*
 * A trigger circle whose radius follows intensity, shrinking by 0.35 units per second until the
 * object deactivates. A zombie that enters it targets it, unless it already targets something
 * under a PlayerHealth, and drops it on exit. GenerateScentTrigger builds the object inactive so
 * intensity and position can be set first.
 */
using UnityEngine;

public class ScentTrigger : MonoBehaviour
{
    const bool showDebug = true;
    public float intensity;
    private CircleCollider2D trigger;
    private float decay = 0.35f;

    private void Start()
    {
        trigger = GetComponent<CircleCollider2D>();
    }


    private void Update()
    {
        trigger.radius = intensity;
        // An intensity of 2 lasts about 2 / 0.35, roughly 5.7 seconds.
        intensity -= decay * Time.deltaTime;

        if (intensity <= 0)
        {
            gameObject.SetActive(false);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        ZombieBehaviour monster = collision.GetComponentInParent<ZombieBehaviour>();
        if (monster != null)
        {
            // A zombie already chasing the player ignores the scent.
            if(monster.GetTarget() != null && monster.GetTarget().GetComponentInParent<PlayerHealth>())
            {
                return;
            }

            monster.SetTarget(transform);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        ZombieBehaviour monster = collision.GetComponentInParent<ZombieBehaviour>();
        if (monster != null)
        {
            monster.DropTarget(transform);
        }
    }

    public static ScentTrigger GenerateScentTrigger()
    {
        GameObject scent = new GameObject("Scent Trigger");
        scent.AddComponent<CircleCollider2D>().isTrigger = true;
        scent.AddComponent<ScentTrigger>();
        scent.SetActive(false);
        return scent.GetComponent<ScentTrigger>();
    }

    private void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(transform.position, intensity);
    }
}
