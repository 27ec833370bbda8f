/*
 * Moves a projectile along dir each frame and spends its range by the distance covered. It
 * deactivates when the range runs out or when it hits something.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {

    public Vector3 dir;
    public float speed = 10;
    public float range = 20;
    public float damage = 1;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        Vector3 pos = dir * speed * Time.deltaTime;
        // With speed 10, range 20 and a unit-length dir, the bullet lasts about two seconds.
        range -= pos.magnitude;
        transform.position += pos;

        if(range < 0)
            gameObject.SetActive(false);
	}

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Other bullets and the player are passed through. Anything else stops the bullet, and it
        // is damaged if it has Health.
        if (collision.gameObject.GetComponent<Bullet>() || collision.gameObject.GetComponent<PlayerMovement>())
            return;

        gameObject.SetActive(false);

        Health health = collision.gameObject.GetComponent<Health>();
        if (health != null)
            health.Hit(damage);
    }
}
