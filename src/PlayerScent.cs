/*
 * When a ZombieBehaviour's collider enters this trigger, that zombie targets this object's root
 * transform.
 */
using UnityEngine;

public class PlayerScent : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        ZombieBehaviour monster = collision.GetComponentInParent<ZombieBehaviour>();
        if (monster != null)
        {
            monster.SetTarget(transform.root);
        }
    }
}
