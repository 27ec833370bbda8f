/*
 * Checks the Des Moines scene's systems one at a time: movement, camera and sorting, shooting and
 * ammo, pick-ups, and zombies with the scent and noise that steer them. Each test starts from
 * LoadCity, sets input through Host or Aim, and fakes physics by sending collision or trigger
 * messages. It then runs frames and reads components and GameData, whose ammo counts outlast a
 * scene load.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class CityTests : CityTest
{
    [Fact]
    public void ThePlayerMovesByTheAxesOrATouchAndWoundsSlowIt()
    {
        LoadCity();
        Rigidbody2D rb = player.GetComponent<Rigidbody2D>();
        Host.SetAxis("Horizontal", 1);
        // Ten frames at full axis reach a speed between 5 and 6. After Hit(50), the collision
        // message and one more frame bring it to about half.
        Frames(10);
        Assert.InRange(rb.velocity.x, 5.001f, 6f);
        player.GetComponent<PlayerHealth>().Hit(50);
        player.SendMessage("OnCollisionStay2D", new Collision2D(player));
        Frames(1);
        Assert.InRange(rb.velocity.x, 2.5f, 3f);

        Host.SetAxis("Horizontal", 0);
        // Releasing the axis stops the body within two frames; full down at half health gives a
        // speed between -2.5 and -3.
        Frames(2);
        Assert.Equal(0, rb.velocity.magnitude);
        Host.SetAxis("Vertical", -1);
        Frames(2);
        Assert.InRange(rb.velocity.y, -3f, -2.5f);

        Host.SetAxis("Vertical", 0);
        Joystick joystick = Get<Joystick>();
        // A touch that begins places the joystick's background under it. A 30-pixel drag still
        // leaves the player at rest, a drag of 60 pixels up moves it straight up, and lifting the
        // finger hides the background.
        Host.SetTouches(new Touch { position = new Vector2(100, 100), phase = TouchPhase.Began });
        Frames(1);
        Assert.Equal(new Vector3(100, 100), joystick.background.position);
        Host.SetTouches(new Touch { position = new Vector2(130, 100), phase = TouchPhase.Moved });
        Frames(2);
        Assert.Equal(0, rb.velocity.magnitude);
        Host.SetTouches(new Touch { position = new Vector2(100, 160), phase = TouchPhase.Moved });
        Frames(2);
        Assert.True(rb.velocity.y > 2.5f && rb.velocity.x == 0);
        Host.SetTouches(new Touch { position = new Vector2(100, 160), phase = TouchPhase.Ended });
        Frames(1);
        Assert.False(joystick.background.gameObject.activeSelf);
    }

    [Fact]
    public void TheCameraEasesToThePlayerRotationStaysFixedAndSortOrderFollowsHeight()
    {
        LoadCity(2);
        Transform camera = Get<CameraFollow>().transform;
        // With the camera at (0, 0, -10) and the player at (10, -1.23), one frame moves the camera
        // a tenth of the way, to (1, -0.123), keeping its z.
        camera.position = new Vector3(0, 0, -10);
        player.transform.position = new Vector3(10, -1.23f);
        Transform sprite = Get<FixRotation>().transform;
        // FixRotation must turn the sprite back so that right is (1, 0).
        sprite.right = Vector3.up;
        Frames(1);
        Assert.Equal(new Vector3(1, -0.123f, -10), camera.position);
        Assert.Equal(new Vector3(1, 0), sprite.right);
        // A sorting order of 123 matches the player's y of -1.23 times -100.
        Assert.Equal(123, attack.GetComponentInChildren<SpriteRenderer>().sortingOrder);
        Assert.Equal(300, Get<SortOrderInLayerByPositionTileMap>().GetComponentInChildren<SpriteRenderer>().sortingOrder);
    }

    [Fact]
    public void HoldingTheAttackKeyFiresFromThePoolWithACooldownAmmoTextAndNoise()
    {
        GameData.pistolAmmo = 2;
        LoadCity(30);
        // With two rounds, the shot starts at the player plus (0.5, 0.5) and flies along the aim.
        // Its noise has intensity 25 and sits at the player.
        Aim(true, 1, 0);
        Bullet shot = Assert.Single(All<Bullet>());
        Assert.Equal((new Vector3(1, 0), player.transform.position + new Vector3(0.5f, 0.5f)), (shot.dir, shot.transform.position));
        NoiseTrigger noise = Get<NoiseTrigger>();
        Assert.Equal((25f, player.transform.position), (noise.intensity, noise.transform.position));

        // With the key still held, no second shot comes within 30 frames, the ammo text reads 1
        // and the player stands still. By 65 frames a second shot has fired, and 120 frames later
        // both are gone.
        Frames(30);
        Assert.Single(All<Bullet>());
        Assert.Contains("Pistol Ammo: 1", Texts());
        Assert.Equal(0, player.GetComponent<Rigidbody2D>().velocity.magnitude);
        Frames(35);
        Assert.Equal(2, All<Bullet>().Length);
        Frames(120);
        Assert.Empty(All<Bullet>());
    }

    [Fact]
    public void WeaponsGoByAmmoPriorityAndAmmoOutlivesTheSceneButNotADeath()
    {
        LoadCity();
        // Without ammo nothing fires and movement is not suspended.
        Aim(true, 0, 1);
        Assert.Empty(All<Bullet>());
        Assert.False(player.GetComponent<PlayerMovement>().isSuspended);

        Aim(false, 0, 1);
        // The shotgun outranks the pistol: it fires five bullets in five directions for one of its
        // two rounds. The ammo counts survive the scene load.
        attack.PickUpWeapon(PlayerWeapon.PISTOL, 3);
        attack.PickUpWeapon(PlayerWeapon.SHOTGUN, 2);
        Aim(true, 0, 1);
        Assert.Equal(5, All<Bullet>().Select(b => b.dir.x).Distinct().Count());
        SceneManager.LoadScene(1);
        Frames(1);
        Assert.Equal((3, 1, 0), (GameData.pistolAmmo, GameData.shotgunAmmo, GameData.arAmmo));

        Aim(false, 0, 0);
        LoadCity();
        // The AR outranks both and fires one bullet along the normalized diagonal. After a death
        // and a reload, the counts are those from before this visit, so the AR rounds are lost.
        attack.PickUpWeapon(PlayerWeapon.AR, 5);
        Aim(true, 1, 1);
        Assert.Equal(new Vector3(1, 1).normalized, Assert.Single(All<Bullet>()).dir);
        player.GetComponent<PlayerHealth>().Hit(100);
        Frames(101);
        SceneManager.LoadScene(1);
        Frames(1);
        Assert.Equal((3, 1, 0), (GameData.pistolAmmo, GameData.shotgunAmmo, GameData.arAmmo));
    }

    [Fact]
    public void BulletsPassThroughBulletsAndThePlayerAndHitWhatHasHealth()
    {
        GameData.pistolAmmo = 1;
        LoadCity();
        Aim(true, 1, 0);
        Bullet shot = Assert.Single(All<Bullet>());
        // Contacts with the player or with another bullet leave the shot flying. A contact with
        // anything holding Health ends the shot, and here it brings the crate to 0 health and
        // deactivates it.
        shot.SendMessage("OnCollisionEnter2D", new Collision2D(player));
        shot.SendMessage("OnCollisionEnter2D", new Collision2D(attack.bullet.gameObject));
        Assert.True(shot.gameObject.activeSelf);

        Health crate = new GameObject("Crate", typeof(Health)).GetComponent<Health>();
        shot.SendMessage("OnCollisionEnter2D", new Collision2D(crate.gameObject));
        Assert.False(shot.gameObject.activeSelf);
        Assert.Equal((0f, false), (crate.health, crate.gameObject.activeSelf));
    }

    [Fact]
    public void AGunPickUpArmsThePlayerPromptsTheFirstGunAndGoes()
    {
        LoadCity();
        GunPickUp gun = Get<GunPickUp>();
        // The scent collider is ignored. The body takes the gun, which removes the pick-up, shows
        // the first-gun prompt and gives enough ammo to fire.
        gun.SendMessage("OnTriggerEnter2D", attack.GetComponentInChildren<PlayerScent>().GetComponent<Collider2D>());
        gun.SendMessage("OnTriggerEnter2D", body);
        Frames(1);
        Assert.Null(Get<GunPickUp>());
        Assert.True(gun.TutorialPrompt.activeSelf);
        Aim(true, 1, 0);
        Assert.Single(All<Bullet>());
    }

    [Fact]
    public void ZombiesSpawnAwayFromThePlayerUpToCapacityAndADeathFreesAPlace()
    {
        LoadCity(50);
        ZombieBehaviour[] zombies = All<ZombieBehaviour>();
        // After 50 frames there are two zombies, each more than 25 units from the origin.
        Assert.Equal(2, zombies.Length);
        Assert.All(zombies, z => Assert.True(z.transform.position.magnitude > 25));

        // After one zombie is killed, only one stays enabled for 149 frames. By 151 frames the
        // same object is back, enabled with health 1, so dead zombies are reused.
        zombies[0].GetComponent<NPCHealth>().Hit(1, 0);
        Frames(149);
        Assert.Single(All<ZombieBehaviour>(), z => z.enabled);
        Frames(2);
        Assert.Equal(2, All<ZombieBehaviour>().Count(z => z.enabled));
        Assert.Equal(1, zombies[0].GetComponent<NPCHealth>().health);
    }

    [Fact]
    public void AZombieWandersChasesHitsAndForgetsItsTargetAfterItsMemory()
    {
        LoadCity(2);
        int aggro = 0, deaggro = 0;
        ZombieBehaviour.OnZombieAggro += p => aggro++;
        ZombieBehaviour.OnZombieDeaggro += p => deaggro++;
        ZombieBehaviour zombie = Get<ZombieBehaviour>();
        Vector3 start = zombie.transform.position;
        // Ten frames of wandering move the zombie. Placed 3 units from the player and given it as
        // target, it closes to within a unit in 110 frames and lands one hit of 0.1.
        Frames(10);
        Assert.NotEqual(start, zombie.transform.position);

        zombie.transform.position = new Vector3(-3, 0);
        zombie.SetTarget(player.transform);
        Frames(110);
        Assert.True(zombie.transform.position.magnitude <= 1);
        Assert.Equal(0.9f, player.GetComponent<PlayerHealth>().health, 4);

        // After DropTarget it keeps chasing for more than 245 frames and has forgotten the player
        // by 255. The aggro and deaggro events each fire once.
        zombie.DropTarget(player.transform);
        Frames(245);
        Assert.Equal(player.transform, zombie.GetTarget());
        Frames(10);
        Assert.Null(zombie.GetTarget());
        Assert.Equal((1, 1), (aggro, deaggro));
    }

    [Fact]
    public void LimbHitsSlowAZombieOnceAndDeathLeavesACorpseThatHides()
    {
        LoadCity(2);
        int hurt = 0, died = 0;
        ZombieBehaviour.OnZombieHurt += () => hurt++;
        ZombieBehaviour.OnZombieDie += () => died++;
        ZombieBehaviour zombie = Get<ZombieBehaviour>();
        NPCHealth health = zombie.GetComponent<NPCHealth>();
        // Two hits on limb 4 leave health at 0.8 and raise OnZombieHurt only once. The next
        // frame's step of 0.02 is the slowed pace.
        health.Hit(0.4f, 4);
        health.Hit(0.4f, 4);
        Assert.Equal(0.8f, health.health, 4);
        Assert.Equal(1, hurt);
        zombie.transform.position = new Vector3(-10, 0);
        zombie.SetTarget(player.transform);
        Frames(1);
        Assert.Equal(-9.98f, zombie.transform.position.x, 4);

        // A hit on limb 2 shows the left-leg text. The killing hit makes the collider a trigger,
        // disables the behaviour and starts the death animation, and the corpse hides within 150
        // frames.
        health.Hit(0.4f, 2);
        Frames(25);
        Assert.Contains("Left Leg Damaged!", Texts());
        health.Hit(1, 0);
        Assert.Equal((2, 1, true, false), (hurt, died, zombie.GetComponent<Collider2D>().isTrigger, zombie.enabled));
        Assert.True(zombie.GetComponentInChildren<Animator>().GetBool("OnDeath"));
        Frames(150);
        Assert.False(zombie.gameObject.activeSelf);
    }

    [Fact]
    public void ScentIsDroppedAtThePlayerAndDrawsZombiesThatLoseItWhenTheyLeave()
    {
        LoadCity(2);
        ScentTrigger scent = Assert.Single(All<ScentTrigger>());
        // A scent is dropped at the player at once, and three exist 400 frames later.
        Assert.Equal(player.transform.position, scent.transform.position);
        Frames(400);
        Assert.Equal(3, All<ScentTrigger>().Length);

        ZombieBehaviour zombie = Get<ZombieBehaviour>();
        Collider2D zombieBody = zombie.GetComponent<Collider2D>();
        // A zombie entering a scent targets it, and forgets it 255 frames after leaving. Once it
        // has sensed the player's own scent, a dropped scent does not replace the player as its
        // target.
        scent.SendMessage("OnTriggerEnter2D", zombieBody);
        Assert.Equal(scent.transform, zombie.GetTarget());
        scent.SendMessage("OnTriggerExit2D", zombieBody);
        Frames(255);
        Assert.Null(zombie.GetTarget());

        attack.GetComponentInChildren<PlayerScent>().SendMessage("OnTriggerEnter2D", zombieBody);
        scent.SendMessage("OnTriggerEnter2D", zombieBody);
        Assert.Equal(player.transform, zombie.GetTarget());
    }

    [Fact]
    public void NoiseDrawsZombiesNotChasingThePlayerAndScentAndNoiseFade()
    {
        GameData.pistolAmmo = 1;
        LoadCity(2);
        Aim(true, 1, 0);
        NoiseTrigger noise = Get<NoiseTrigger>();
        ZombieBehaviour[] zombies = All<ZombieBehaviour>();
        // Noise draws only the zombie that is not already chasing the player. Its radius grows to
        // intensity plus 0.2 within 10 frames and it is gone 130 frames in; a scent with almost no
        // intensity vanishes on the next frame.
        zombies[1].SetTarget(player.transform);
        foreach (ZombieBehaviour zombie in zombies)
            noise.SendMessage("OnTriggerEnter2D", zombie.GetComponent<Collider2D>());
        Assert.Equal((noise.transform, player.transform), (zombies[0].GetTarget(), zombies[1].GetTarget()));

        Frames(10);
        Assert.Equal(noise.intensity + 0.2f, noise.GetComponent<CircleCollider2D>().radius, 3);
        Frames(120);
        Assert.False(noise.gameObject.activeSelf);
        ScentTrigger scent = Get<ScentTrigger>();
        scent.intensity = 0.001f;
        Frames(1);
        Assert.False(scent.gameObject.activeSelf);
    }
}
