/*
 * Basic damage model on a 0–1 scale. When health reaches zero or less, Die deactivates the object.
 * The virtual methods let subclasses change this behaviour.
 */
using UnityEngine;

public class Health : MonoBehaviour {
    [Range(0,1)]
    public float health = 1;

    public virtual void Hit(float damage)
    {
        health -= damage;
        if (health <= 0)
            Die();
    }

    public virtual void Die()
    {
        gameObject.SetActive(false);
    }

    public virtual void Reset()
    {
        health = 1;
    }
}
