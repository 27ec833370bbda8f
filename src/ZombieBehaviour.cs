/*
 * Drives one zombie. It wanders between random nearby points until SetTarget gives it a target,
 * then turns and walks toward the target and strikes any Health found on it once in range. After
 * DropTarget, a countdown decides when it gives up. Each limb hit applies only once and slows its
 * attacks or its movement. Death disables the script until Reset restores a random speed and
 * attack rate. Static actions report aggro, deaggro, hurt and death to listeners.
 */
using UnityEngine;


public class ZombieBehaviour : MonoBehaviour {

    /// <summary>
    /// These are shared by every zombie, and aggro and deaggro pass the zombie's position.
    /// </summary>
    public static System.Action<Vector3> OnZombieAggro;
    public static System.Action<Vector3> OnZombieDeaggro;

    public static System.Action OnZombieHurt;
    public static System.Action OnZombieDie;

    bool LArmHit = false;
    bool RArmHit = false;
    bool LLegHit = false;
    bool RLegHit = false;

    Transform Target = null;

    float moveSpeed = 2;
    float rotSpeed = 1;
    float cooldown;
    public float minMoveSpeed = 0.1f;
    public float maxMoveSpeed = 2;
    public float minAttackRate = 0.3f;
    public float maxAttackRate = 0.7f;
    public float damage = 1;
    float attackRate = 1;
    float attackRange = 1;
    public float memory = 5;
    float timer = 0;

    Vector3 idlePoint = Vector3.zero;

    Animator anim;
    Collider2D collider;

    // Use this for initialization
    void Start() {
        GetComponent<NPCHealth>().OnDeath += OnDeath;
        collider = GetComponentInChildren<Collider2D>();
        anim = GetComponentInChildren<Animator>();
        // This runs before Reset, so the first cooldown takes the starting attackRate of 1 rather
        // than the random value.
        cooldown = attackRate;
        Reset();
    }

    // Update is called once per frame
    void Update() {
        // While a target is held, timer sits at memory + 1, which skips the countdown. DropTarget
        // sets it to memory, so with a memory of 5 the target is dropped about 5 seconds later.
        if (timer <= 0 && Target != null)
        {
            OnZombieDeaggro(transform.position);
            Target = null;
        }
        else if(timer <= memory)
        {
            timer -= Time.deltaTime;
        }
            
        if (Target == null)
        {
            Idle();
        }
        else
        {
            PursueTarget();
        }
    }
    void Idle()
    {
        Vector3 dir = idlePoint - transform.position;

        // A new point is picked on arrival, or when the zombie is more than 2 units away, as it is
        // after a chase.
        if(dir.magnitude <= 0.1f || dir.magnitude > 2)
        {
            GenerateIdlePoint();
        }
        else
        {
            transform.position += dir.normalized * (moveSpeed / 4) * Time.deltaTime;
        }
    }

    void GenerateIdlePoint()
    {
        idlePoint = transform.position + (Vector3)Random.insideUnitCircle * 2f;

        Vector3 dir = idlePoint - transform.position;

        // Offsets lie inside a radius of 2, so each int cast gives -1, 0 or 1. For example, 1.7
        // becomes 1 and -0.4 becomes 0.
        anim.SetInteger("X", (int)dir.x);
        anim.SetInteger("Y", (int)dir.y);
    }

    void PursueTarget()
    {
        if ((Target.position - transform.position).magnitude > attackRange)
        {
            RotateTowards(Target, rotSpeed);

            // Rounding the facing axis gives the animator -1, 0 or 1 on each axis.
            Vector2Int direction = new Vector2Int(Mathf.RoundToInt(transform.right.x), Mathf.RoundToInt(transform.right.y));

            anim.SetInteger("X", direction.x);
            anim.SetInteger("Y", direction.y);

            transform.position += transform.right * moveSpeed * Time.deltaTime;
        }
        else
        {

            if (cooldown > 0)
            {
                cooldown -= Time.deltaTime;
            }

            Attack();
        }
    }

    void Attack()
    {
        if (cooldown > 0)
            return;

        // If no Health is found, the cooldown stays spent and the attack is tried again on every
        // frame.
        Health health = Target.GetComponentInParent<Health>();

        if (health != null)
        {
            health.Hit(damage); ///Would usually have weapons that would define damage done.
            cooldown = attackRate;
        }
    }
    
    public void SetTarget(Transform target)
    {
        if (Target == null)
        {
            OnZombieAggro(transform.position);
        }
        Target = target;
        timer = memory + 1;
    }

    public void DropTarget(Transform target)
    {
        // Only the current target starts the countdown, and any other transform is ignored.
        if(target == Target)
            timer = memory;
    }

    public Transform GetTarget()
    {
        return Target;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(Target == null)
            GenerateIdlePoint();
    }

    void OnEntityLArmHit()
    {
        if (LArmHit)
            return;


        LArmHit = true;
        // Each arm doubles the wait between attacks once, so 0.5 becomes 1 and then 2.
        attackRate *= 2;
        FloatingTextPool.ShowText(transform, "Left Arm Damaged!", 1);

        if (OnZombieHurt != null)
            OnZombieHurt();
    }

    void OnEntityRArmHit()
    {
        if (RArmHit)
            return;

        RArmHit = true;
        attackRate *= 2;
        FloatingTextPool.ShowText(transform, "Right Arm Damaged!", 1);

        if (OnZombieHurt != null)
            OnZombieHurt();
    }

    void OnEntityLLegHit()
    {
        if (LLegHit)
            return;
        
        LLegHit = true;
        // Each leg halves the speed once, so 1.6 becomes 0.8 and then 0.4. Idle wandering uses a
        // quarter of this speed.
        moveSpeed *= 0.5f;
        FloatingTextPool.ShowText(transform, "Left Leg Damaged!", 1);

        if (OnZombieHurt != null)
            OnZombieHurt();
    }

    void OnEntityRLegHit()
    {
        if (RLegHit)
            return;


        RLegHit = true;
        moveSpeed *= 0.5f;
        FloatingTextPool.ShowText(transform, "Right Leg Damaged!", 1);

        if (OnZombieHurt != null)
            OnZombieHurt();
    }

    void OnEntityHeadHit()
    {
        FloatingTextPool.ShowText(transform, "Headshot!", 2);
    }

    void OnEntityTorsoHit()
    {
        FloatingTextPool.ShowText(transform, "Chest Hit!", 1);

        if (OnZombieHurt != null)
            OnZombieHurt();
    }

    void OnDeath()
    {
        anim.SetTrigger("OnDeath");
        // Disabling the script stops Update, so the dead zombie neither moves nor attacks, and its
        // collider turns into a trigger.
        enabled = false;
        collider.isTrigger = true;

        if (OnZombieDie != null)
            OnZombieDie();
    }

    public void Reset()
    {
        LArmHit = false;
        RArmHit = false;
        LLegHit = false;
        RLegHit = false;

        Target = null;

        moveSpeed = Random.Range(minMoveSpeed, maxMoveSpeed);
        attackRate = Random.Range(minAttackRate, maxAttackRate);
        enabled = true; 
        if(collider != null)
            collider.isTrigger = false;
    }

    private void RotateTowards(Transform Target, float speed)
    {
        // Each frame the facing moves a fraction rotSpeed * deltaTime of the way toward the
        // target, about 1/60 at 60 frames per second.
        transform.right = Vector3.Lerp(transform.right, (Target.position - transform.position), speed * Time.deltaTime);
    }
}
