/*
 * Runs the player's shooting. Holding OnAttackKey, or a second finger, enters aim mode, which
 * suspends PlayerMovement. While aiming, a direction from the axes or that finger fires the
 * current weapon from a fixed pool of maxCount bullets, then starts a cooldown. The weapon is
 * reselected after every pickup and shot, preferring AR, then shotgun, then pistol. Ammo is loaded
 * from GameData in Start, written back in OnDestroy and reloaded on game over.
 */
using UnityEngine;

public class PlayerAttack : MonoBehaviour
{
    public KeyCode OnAttackKey = KeyCode.LeftShift;
    public Bullet bullet;
    public float pistolCooldown = 1.25f;
    public float shotgunCooldown = 1.25f;
    public float shotgunSpread;
    public float arCooldown = 0.25f;

    public Transform bulletParent;

    public int maxCount = 10;
    public int textWeight = 10;
    public int volume = 25;

    private int pistolAmmo;
    private int shotgunAmmo;
    private int arAmmo;

    private Bullet[] pool;
    private bool keyPressed;
    private bool canFire = true;
    /// <summary>
    /// Holds the seconds between shots for the selected weapon. SetWeapon copies it in, and it is
    /// zero for NONE.
    /// </summary>
    private float cooldown;  
        
    /// <summary>
    /// Holds the screen position where the second finger went down. Aim offsets are measured from
    /// this point.
    /// </summary>
    private Vector2 touchOrigin;

    private PlayerWeapon weapon;
    private Animator anim;
    private PlayerMovement pm;

    private void Start()
    {
        // Bullets are created once and reused. Firing takes inactive ones, so no more than
        // maxCount can be in flight.
        pool = new Bullet[maxCount];
        for(int i=0; i<maxCount; i++)
        {
            pool[i] = Instantiate(bullet.gameObject, bulletParent).GetComponent<Bullet>();
            pool[i].gameObject.SetActive(false);
        }

        pistolAmmo = GameData.pistolAmmo;
        shotgunAmmo = GameData.shotgunAmmo;
        arAmmo = GameData.arAmmo;

        // This call must follow the ammo loading, because the weapon choice depends on the counts.
        UpdateWeapon();
        GameOver.GameOverEvent += OnDeath;

        pm = GetComponent<PlayerMovement>();
        anim = GetComponentInChildren<Animator>();

        if(pm == null)
        {
            Debug.LogError("Player has no movement script!");
        }
    }

    private void OnDestroy()
    {
        GameData.pistolAmmo = pistolAmmo;
        GameData.shotgunAmmo = shotgunAmmo;
        GameData.arAmmo = arAmmo;
        GameOver.GameOverEvent -= OnDeath;
    }

    /// <summary>
    /// Resets the counts to the values held in GameData, which drops shots and pickups made since
    /// they were stored.
    /// </summary>
    private void OnDeath()
    {
        pistolAmmo = GameData.pistolAmmo;
        shotgunAmmo = GameData.shotgunAmmo;
        arAmmo = GameData.arAmmo;
    }


    private void Update()
    {
        // This runs first so that aim mode is entered or left before the fire check on the same
        // frame.
        UpdateOnAttack();
        if(!keyPressed)
        {
            return;
        }

        int moveVertical = 0;
        int moveHorizontal = 0;

        // Touch index 1 is the second finger, while PlayerMovement reads index 0.
        if(Input.touchCount > 1)
        {
            Touch touch = Input.GetTouch(1);
            if(touch.phase == TouchPhase.Began)
            {
                pm.touchFeedback.StartInteract(touch.position);
                touchOrigin = touch.position;
            }
            if (touch.phase == TouchPhase.Ended)
            {
                pm.touchFeedback.EndInteract();
            }
            // With touchSensitivity 5, a drag of 12 px right and 3 px down gives x 2.4 and y -0.6.
            // These become 2 and 0, since the sign is kept and the value truncates toward zero.
            float y = (touch.position.y - touchOrigin.y) / pm.touchSensitivity;
            float x = (touch.position.x - touchOrigin.x) / pm.touchSensitivity;
            moveVertical = (int) Mathf.Floor(Mathf.Abs(y)) * (y < 0 ? -1 : 1);
            moveHorizontal = (int) Mathf.Floor(Mathf.Abs(x)) * (x < 0 ? -1 : 1);

            pm.touchFeedback.UpdateInteract(new Vector2(moveHorizontal, moveVertical));
        }
        else
        {
            //Get input from Horizontal and Vertical axes
            //with axes, input are inbetween values e.g. moveHorizontal 0.55f
            moveVertical = Mathf.RoundToInt(Input.GetAxisRaw("Vertical"));
            moveHorizontal = Mathf.RoundToInt(Input.GetAxisRaw("Horizontal"));
        }

        // Normalizing means (2,0) and (1,0) aim the same way, and diagonal shots match straight
        // ones in speed.
        Vector3 dir = new Vector3(moveHorizontal, moveVertical).normalized;
        anim.SetInteger("X", moveHorizontal);
        anim.SetInteger("Y", moveVertical);
        // With no direction held, the aim animation still updates but nothing fires.
        if (dir == Vector3.zero) return;
        
        if(canFire)
        {
            switch(weapon)
            {
                // The weapon can become NONE mid-aim when the last round is spent. This return
                // skips the Fire trigger and the cooldown.
                case PlayerWeapon.NONE: return;
                case PlayerWeapon.PISTOL: FirePistol(dir); break;
                case PlayerWeapon.SHOTGUN: FireShotgun(dir); break;
                case PlayerWeapon.AR: FireAR(dir); break;
            }
            anim.SetTrigger("Fire");
            // The cooldown is read after DepleteAmmo has reselected the weapon. If the last AR
            // round was just fired, it waits shotgunCooldown when shotgun ammo remains.
            StartCooldown();
        }
    }

    /// <summary>
    /// Because the cooldown is copied here, Inspector changes to the per-weapon cooldowns apply
    /// only at the next selection.
    /// </summary>
    private void SetWeapon(PlayerWeapon weapon)
    {
        this.weapon = weapon;
        switch(weapon)
        {
            case PlayerWeapon.NONE: cooldown = 0f; break;
            case PlayerWeapon.PISTOL: cooldown = pistolCooldown; break;
            case PlayerWeapon.SHOTGUN: cooldown = shotgunCooldown; break;
            case PlayerWeapon.AR: cooldown = arCooldown; break;
        }
    }

    /// <summary>
    /// With 0 AR and 3 shotgun rounds, the shotgun is chosen even if pistol ammo remains.
    /// </summary>
    private void UpdateWeapon()
    {
        if(arAmmo > 0)
        {
            SetWeapon(PlayerWeapon.AR);
        }
        else if(shotgunAmmo > 0)
        {
            SetWeapon(PlayerWeapon.SHOTGUN);
        }
        else if (pistolAmmo > 0)
        {
            SetWeapon(PlayerWeapon.PISTOL);
        }
        else
        {
            SetWeapon(PlayerWeapon.NONE);
        }
    }

    /// <summary>
    /// Adds ammo, shows a message and reselects, so picking up AR ammo switches to the AR at once.
    /// NONE adds nothing.
    /// </summary>
    public void PickUpWeapon(PlayerWeapon weapon, int ammo)
    {
        switch(weapon)
        {
            case PlayerWeapon.PISTOL: 
                pistolAmmo += ammo;
                // textWeight ranks this message against others queued for the player in the same
                // half-second pool window, where the heaviest is shown.
                FloatingTextPool.ShowText(transform, "Pick Up Pistol: " + ammo, textWeight);
                break;
            case PlayerWeapon.SHOTGUN:
                shotgunAmmo += ammo;
                FloatingTextPool.ShowText(transform, "Pick Up Shotgun: " + ammo, textWeight);
                break;
            case PlayerWeapon.AR:
                arAmmo += ammo;
                FloatingTextPool.ShowText(transform, "Pick Up AR: " + ammo, textWeight);
                break;
        }
        UpdateWeapon();
    }

    /// <summary>
    /// Subtracts with no floor and shows the remaining count after the shot.
    /// </summary>
    public void DepleteAmmo(PlayerWeapon weapon, int ammo)
    {
        switch (weapon)
        {
            case PlayerWeapon.PISTOL:
                pistolAmmo -= ammo;
                FloatingTextPool.ShowText(transform, "Pistol Ammo: " + pistolAmmo, textWeight);
                break;
            case PlayerWeapon.SHOTGUN:
                shotgunAmmo -= ammo;
                FloatingTextPool.ShowText(transform, "Shotgun Ammo: " + shotgunAmmo, textWeight);
                break;
            case PlayerWeapon.AR:
                arAmmo -= ammo;
                FloatingTextPool.ShowText(transform, "AR Ammo: " + arAmmo, textWeight);
                break;
        }
        UpdateWeapon();
    }

    /// <summary>
    /// The order of the checks matters. A held key returns early so the touch branch cannot end
    /// aim. With neither the key nor a second finger present, any leftover aim is ended.
    /// </summary>
    private void UpdateOnAttack()
    {
        if(Input.GetKeyDown(OnAttackKey))
        {
            OnAttackBegin();
        }
        else if(Input.GetKeyUp(OnAttackKey))
        {
            OnAttackEnd();
        }
        else if(Input.GetKey(OnAttackKey))
        {
            return;
        }
        else if (Input.touchCount > 1)
        {
            Touch touch = Input.GetTouch(1);
            if (touch.phase == TouchPhase.Began)
            {
                OnAttackBegin();                
            }
            else if (touch.phase == TouchPhase.Ended)
            {                
                OnAttackEnd();
            }
        }
        else if(keyPressed)
        {
            OnAttackEnd();
        }
    }

    /// <summary>
    /// Aim is refused with no weapon. Suspending movement makes PlayerMovement hold velocity at
    /// zero while aiming.
    /// </summary>
    private void OnAttackBegin()
    {
        if(weapon == PlayerWeapon.NONE){ return; }
        keyPressed = true;
        pm.isSuspended = true;
        anim.SetTrigger("OnAimEnter");
        Debug.Log("OnAimEnter");
    }
    private void OnAttackEnd()
    {
        keyPressed = false;
        pm.isSuspended = false;
        // Restarts the movement joystick at the first finger's current position, or ends it if no
        // finger remains.
        pm.Resume();
        anim.SetTrigger("OnAimExit");
        Debug.Log("OnAimExit");
    }

    private void StartCooldown()
    {
        canFire = false;
        // EndCooldown re-enables firing after cooldown seconds.
        Invoke("EndCooldown", cooldown);
        Debug.Log("Cooldown started");
    }
    private void EndCooldown()
    {
        canFire = true;
        Debug.Log("Cooldown ended");
    }

    /// <summary>
    /// Uses the first inactive bullet and places it half a unit up and half a unit along dir from
    /// the player. If all bullets are active, it logs an error and spends no ammo.
    /// </summary>
    private void FirePistol(Vector3 dir)
    {
        Debug.Log("Fire Pistol");
        for (int i = 0; i < maxCount; i++)
        {
            if (!pool[i].gameObject.activeSelf)
            {
                pool[i].transform.position = transform.position + Vector3.up/2.0f + dir/2.0f;
                pool[i].dir = dir;
                pool[i].range = bullet.range;
                pool[i].gameObject.SetActive(true);
                DepleteAmmo(PlayerWeapon.PISTOL, 1);
                GenerateNoise();
                return;
            }
        }
        Debug.LogError("Player bullets exceed the max count!");
    }

    /// <summary>
    /// Fires five pellets at -2 to +2 times shotgunSpread, in radians, around dir. The whole blast
    /// spends one shell.
    /// </summary>
    private void FireShotgun(Vector3 dir)
    {
        int offset = 0;
        for (int i = 0; i < 5; i++)
        {
            Vector3 d = dir;
            // Vector3.Angle is unsigned, from 0 to pi, so the sign of dir.x is reapplied below.
            // For dir (1,0) and a spread of 0.1, pellet 4 gets angle pi/2+0.2, giving about (0.98,
            // -0.2).
            float angle = Vector3.Angle(Vector3.up, dir) * Mathf.Deg2Rad;

            d.y = Mathf.Cos(angle + (i - 2) * shotgunSpread);
            d.x = Mathf.Sin(angle + (i - 2) * shotgunSpread) * (dir.x < 0 ? -1 : 1);

            d.Normalize();

            if(d == Vector3.zero)
            {
                d = dir;
            }

            // The search resumes at the last slot used, which is now active and gets skipped. If
            // no slot is free, the pellet is dropped without a log.
            for (int j = offset; j < maxCount; j++)
            {
                if (!pool[j].gameObject.activeSelf)
                {
                    pool[j].transform.position = transform.position + Vector3.up/2.0f + dir/2.0f;
                    pool[j].dir = d;
                    pool[j].range = bullet.range;
                    pool[j].gameObject.SetActive(true);
                    // Each pellet makes its own noise, so one blast makes up to five.
                    GenerateNoise();
                    offset = j;
                    break;
                }
            }
        }
        DepleteAmmo(PlayerWeapon.SHOTGUN, 1);
    }

    /// <summary>
    /// Works like FirePistol but spends AR ammo. Only arCooldown sets its faster rate.
    /// </summary>
    private void FireAR(Vector3 dir)
    {
        for (int i = 0; i < maxCount; i++)
        {
            if (!pool[i].gameObject.activeSelf)
            {
                pool[i].transform.position = transform.position + Vector3.up/2.0f + dir/2.0f;
                pool[i].dir = dir;
                pool[i].range = bullet.range;
                pool[i].gameObject.SetActive(true);
                DepleteAmmo(PlayerWeapon.AR, 1);
                GenerateNoise();
                return;
            }
        }
        Debug.LogError("Player bullets exceed the max count!");
    }

    /// <summary>
    /// Places a NoiseTrigger at the player with intensity volume and activates it.
    /// </summary>
    private void GenerateNoise()
    {
        NoiseTrigger noise = NoiseTrigger.GenerateNoiseTrigger();
        noise.intensity = volume;
        noise.transform.position = transform.position;
        noise.gameObject.SetActive(true);
    }
}
