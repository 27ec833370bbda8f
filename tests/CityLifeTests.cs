/*
 * Plays the Des Moines scene through longer stretches of time. Each test starts from LoadCity,
 * moves time forward with Frames, feeds keys and touches through Host, and fakes contacts by
 * sending OnTriggerEnter2D with a collider. Results are read from live components found by Get,
 * All and Named, and from the static GameData and CityData, which carry health, supplies and
 * collected crates across scene loads.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class CityLifeTests : CityTest
{
    /// <summary>
    /// Searches only active objects, since All goes through FindObjectsOfType, and takes the first
    /// Transform with that name.
    /// </summary>
    static GameObject Named(string name) => All<Transform>().First(t => t.name == name).gameObject;

    [Fact]
    public void HitsHurtTauntAndKillAndTheGameOverPromptLeadsToARespawn()
    {
        LoadCity(30);
        PlayerHealth health = player.GetComponent<PlayerHealth>();
        Named("Crate 1").SendMessage("OnTriggerEnter2D", body);
        // Hit takes hundredths of health: 60 leaves 0.4. That starts the hit feedback at once and
        // the taunt text within 25 frames.
        health.Hit(60);
        Assert.True(Get<HitFeeback>().GetComponent<Animation>().isPlaying);
        Frames(25);
        Assert.Contains("RUN FOR YOUR LIFE!", Texts());

        // Another 50 takes the remaining 0.4 below zero, so this hit is the death.
        health.Hit(50);
        Assert.False(attack.enabled);
        GameOverPrompt prompt = Get<GameOverPrompt>();
        // The game over waits. At 99 frames after the death the text is still hidden and the 5
        // supplies from the crate are still held; two frames more fade the text in and zero the
        // supplies.
        Frames(99);
        Assert.Equal((false, 5), (prompt.gameOverText.activeSelf, GameData.playerResource));
        Frames(2);
        Assert.True(prompt.gameOverText.GetComponent<Animator>().GetBool("FadeIn"));
        Assert.Equal((true, 0, false), (Cursor.visible, GameData.playerResource, prompt.respawnPrompt.activeSelf));
        Assert.Null(Get<Joystick>());
        Assert.True(player.GetComponent<PlayerMovement>().isSuspended);
        // The respawn choice shows 50 frames after the fade, and the quit choice 50 frames after
        // that.
        Frames(50);
        Assert.Equal((true, false), (prompt.respawnPrompt.activeSelf, prompt.quitPrompt.activeSelf));
        Frames(50);
        Assert.True(prompt.quitPrompt.activeSelf);

        prompt.RespawnButtonPress();
        Frames(2);
        Assert.Equal(Scenes.DesMoines, SceneManager.GetActiveScene().name);
        Assert.Equal(1, Get<PlayerHealth>().health);
    }

    [Fact]
    public void HealthIsKeptAcrossScenesAndExitStartsANewGameAtBuildIndexZero()
    {
        // Hit(30) leaves 0.7, and the PlayerHealth in the reloaded scene must start from that
        // value.
        LoadCity();
        player.GetComponent<PlayerHealth>().Hit(30);
        SceneManager.LoadScene(Scenes.DesMoines);
        Frames(2);
        Assert.Equal(0.7f, Get<PlayerHealth>().health, 4);

        GameData.daysElapsed = 3;
        Get<PlayerHealth>().Hit(100);
        // At 101 frames after the death the prompt is up. Exiting then loads build index 0, with
        // health at 1 and the days set above back at 0.
        Frames(101);
        Get<GameOverPrompt>().ExitButtonPress();
        Frames(1);
        Assert.Equal((0, 1f, 0), (SceneManager.GetActiveScene().buildIndex, GameData.playerHealth, GameData.daysElapsed));
    }

    [Fact]
    public void ResourcesAreCollectedOnceRememberedPerCityAndGivenBackByADeath()
    {
        LoadCity();
        GameObject crate = Named("Crate 1");
        // The player's scent collider must not collect the crate. Only the body does, so supplies
        // go to exactly 5.
        crate.SendMessage("OnTriggerEnter2D", attack.GetComponentInChildren<PlayerScent>().GetComponent<Collider2D>());
        crate.SendMessage("OnTriggerEnter2D", body);
        Frames(1);
        Assert.Equal(5, GameData.playerResource);
        Assert.Equal(new[] { "Crate 1" }, CityData.cities[Scenes.DesMoines].removedResources);
        SceneManager.LoadScene(Scenes.DesMoines);
        Frames(2);
        Assert.Equal(new[] { "Crate 2" }, All<ResourcePickUp>().Select(r => r.name));

        // A death takes back the unconfirmed supplies, and after the respawn Crate 1 is back in
        // the scene.
        Get<PlayerHealth>().Hit(100);
        Frames(101);
        Assert.Equal(0, GameData.playerResource);
        Get<GameOverPrompt>().RespawnButtonPress();
        Frames(2);
        Assert.Equal(new[] { "Crate 1", "Crate 2" }, All<ResourcePickUp>().Select(r => r.name));
    }

    [Fact]
    public void DoorsToggleByKeyOrDoubleTapInRangeWithACooldown()
    {
        LoadCity();
        DoorBehaviour door = Named("Door").GetComponent<DoorBehaviour>();
        Animator anim = door.GetComponentInChildren<Animator>();
        GameObject prompt = Get<_TutorialDoorInteraction>().TutorialPrompt[0];
        // Space held while out of range does nothing. In range, a fresh press toggles the door,
        // and a second press one frame later falls inside the cooldown, so DoorToggle stays true.
        Host.SetKey(KeyCode.Space, true);
        Frames(1);
        Assert.False(anim.GetBool("DoorToggle") || prompt.activeSelf);

        door.SendMessage("OnTriggerEnter2D", body);
        Assert.True(prompt.activeSelf);
        Host.SetKey(KeyCode.Space, false);
        Frames(1);
        Host.SetKey(KeyCode.Space, true);
        Frames(1);
        Assert.True(anim.GetBool("DoorToggle"));
        Host.SetKey(KeyCode.Space, false);
        Frames(1);
        Host.SetKey(KeyCode.Space, true);
        Frames(1);
        Assert.True(anim.GetBool("DoorToggle"));

        // After 25 more frames, a tap, an empty frame and a second tap make a double tap that
        // toggles the door back.
        Frames(25);
        foreach (Touch[] touches in new[] { new[] { new Touch { phase = TouchPhase.Ended } }, new Touch[0], new[] { new Touch { phase = TouchPhase.Ended } } })
        {
            Host.SetTouches(touches);
            Frames(1);
        }
        Assert.False(anim.GetBool("DoorToggle"));
        Assert.True(Named("Back Door").GetComponent<DoorBehaviour>().model.isTrigger);
    }

    [Fact]
    public void TheExitLoadsTheMapAndOpensOnceThePlayerHoldsEnoughSupplies()
    {
        LoadCity();
        _TutorialCityBounds bounds = Get<_TutorialCityBounds>();
        // One supply keeps the exit closed and two open it. Opening makes the first bound collider
        // a trigger and shows the prompt.
        GameData.playerResource = 1;
        Frames(1);
        Assert.False(bounds.cityBounds[0].isTrigger || bounds.TutorialPrompt.activeSelf);
        GameData.playerResource = 2;
        Frames(1);
        Assert.True(bounds.cityBounds[0].isTrigger && bounds.TutorialPrompt.activeSelf);

        Get<CityExitBound>().SendMessage("OnTriggerEnter2D", body);
        Frames(1);
        Assert.Equal(Scenes.Overview, SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void FloatingTextShowsTheHeaviestTextOfEachAnchorOnAFreeTextThatFollowsAndHides()
    {
        LoadCity(130);
        Transform[] anchors = Enumerable.Range(0, 6).Select(i => new GameObject("Anchor " + i).transform).ToArray();
        // The two weight-5 texts tie and the earlier one is kept; each anchor shows a single text.
        FloatingTextPool.ShowText(anchors[0], "light", 1);
        FloatingTextPool.ShowText(anchors[0], "heavy", 5);
        FloatingTextPool.ShowText(anchors[0], "late", 5);
        Frames(25);
        FloatingText text = Assert.Single(All<FloatingText>());
        Assert.Equal(new[] { "heavy" }, Texts());
        anchors[0].position = new Vector3(4, 2);
        Frames(1);
        Assert.Equal(anchors[0].position, text.transform.position);
        Frames(100);
        Assert.Empty(All<FloatingText>());

        // Six anchors get one text each, yet only four are expected on screen.
        foreach (Transform anchor in anchors)
            FloatingTextPool.ShowText(anchor, anchor.name, 1);
        Frames(25);
        Assert.Equal(4, All<FloatingText>().Length);
    }

    [Fact]
    public void TutorialPromptsWaitForTheirTapsOrKeysThenPlayAndGo()
    {
        LoadCity();
        TouchTutorialPrompt tap = Get<TouchTutorialPrompt>();
        KeyTutorialPrompt key = Get<KeyTutorialPrompt>();
        // Tap, empty frame, tap, empty frame make a double tap, which starts only the touch
        // prompt's animation; Left Shift starts the key prompt's animation.
        foreach (Touch[] touches in new[] { new[] { new Touch { phase = TouchPhase.Ended } }, new Touch[0], new[] { new Touch { phase = TouchPhase.Ended } }, new Touch[0] })
        {
            Host.SetTouches(touches);
            Frames(1);
        }
        Assert.True(tap.GetComponent<Animation>().isPlaying);
        Assert.False(key.GetComponent<Animation>().isPlaying);
        Host.SetKey(KeyCode.LeftShift, true);
        Frames(1);
        Assert.True(key.GetComponent<Animation>().isPlaying);

        // Once their animations stop, the key prompt goes on the next frame and the touch prompt
        // within 50 more frames.
        tap.GetComponent<Animation>().Stop();
        key.GetComponent<Animation>().Stop();
        Frames(1);
        Assert.Null(Get<KeyTutorialPrompt>());
        Assert.NotNull(Get<TouchTutorialPrompt>());
        Frames(50);
        Assert.Null(Get<TouchTutorialPrompt>());
    }
}
