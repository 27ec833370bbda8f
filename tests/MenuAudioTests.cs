/*
 * Exercises the main menu, intro, audio settings and dynamic music with xUnit facts that build
 * each scene in code, then drive it by button clicks, key states and stepped frames. LoadMenu
 * registers four scenes by name with builder delegates and loads the first, so menu and intro
 * tests both begin on MainMenu. Wired and Click tie a button's name to a handler, so a test clicks
 * a button by the name its builder gave it. The music tests rebuild the host between setups and
 * count milestones through a static event.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuAudioTests : CityTest
{
    static Button Wired(string name, UnityEngine.Events.UnityAction handler)
    {
        Button button = Make<Button>(name);
        // The handler goes on onClick, so Click reaches it through the same route a pointer click
        // takes.
        button.onClick.AddListener(handler);
        return button;
    }

    /// <summary>
    /// First throws when no found button carries the name, so clicking a button that is not present
    /// fails the test.
    /// </summary>
    static void Click(string name) => All<Button>().First(b => b.name == name).OnPointerClick(new PointerEventData());

    static void LoadMenu()
    {
        // MainMenu is registered first, and the tests expect it to be the active scene after
        // LoadFirstScene.
        Host.AddScene("MainMenu", BuildMenu);
        Host.AddScene("_Credits", () => Wired("Back", Make<ExitGame>("Exit").ReturnToMenu));
        Host.AddScene("Intro", BuildIntro);
        Host.AddScene("Davenport", () => Wired("Menu", Make<LoadGameController>("Loader").LoadMainMenu));
        Host.LoadFirstScene();
        Frames(1);
    }

    static void BuildMenu()
    {
        MenuController menu = Make<MenuController>("Menu");
        menu.mainMenu = new GameObject("Main Menu");
        menu.settingsAudioMenu = new GameObject("Audio Menu");
        LoadGameController loader = Make<LoadGameController>("Loader");
        // Play loads this start scene, which is why the intro test can find IntroManager after
        // clicking Play.
        loader.startScene = "Intro";
        Wired("Audio", menu.SetSettingsAudioMenu);
        Wired("Quit", menu.QuitGame);
        Wired("Play", loader.LoadGame);
        Wired("Credits", loader.LoadCreditsScene);
    }

    static void BuildIntro()
    {
        IntroManager intro = Make<IntroManager>("Intro");
        // Both panels start inactive; the intro test expects the first to appear on start and the
        // second after one Next.
        intro.introText = Enumerable.Range(0, 2).Select(i => new GameObject("Panel " + i)).ToArray();
        foreach (GameObject panel in intro.introText) panel.SetActive(false);
        Wired("Next", intro.Next);
        FadeScrollText scroll = Make<FadeScrollText>("Scroll");
        // The slot durations are 1 and 2, and each text carries an Animator so the FadeIn and
        // FadeOut bools can be read.
        scroll.slots = new[] { 1f, 2f }.Select(d => new FadeScrollText.FadeScrollSlot { text = Make<Text>("Slot", typeof(Animator)), duration = d }).ToArray();
    }

    [Fact]
    public void TheMenuSwitchesItsPanelsReturnsOnEscapeAndLoadsOrQuits()
    {
        LoadMenu();
        MenuController menu = Get<MenuController>();
        Assert.Equal((true, false), (menu.mainMenu.activeSelf, menu.settingsAudioMenu.activeSelf));
        Click("Audio");
        Assert.Equal((false, true), (menu.mainMenu.activeSelf, menu.settingsAudioMenu.activeSelf));
        // SetNewGameMenu has no button here and is called directly; it hides both panels.
        menu.SetNewGameMenu();
        Assert.Equal((false, false), (menu.mainMenu.activeSelf, menu.settingsAudioMenu.activeSelf));
        // While Escape is held the main menu stays hidden; it returns only on the frame after the
        // key is released.
        Host.SetKey(KeyCode.Escape, true);
        Frames(1);
        Assert.False(menu.mainMenu.activeSelf);
        Host.SetKey(KeyCode.Escape, false);
        Frames(1);
        Assert.True(menu.mainMenu.activeSelf);
        Click("Quit");
        Assert.True(Host.quitRequested);

        Click("Credits");
        Frames(2);
        Assert.Equal("_Credits", SceneManager.GetActiveScene().name);
        // The flag is cleared so the static ExitGame.QuitGame is shown to set it again by itself.
        Host.quitRequested = false;
        ExitGame.QuitGame();
        Assert.True(Host.quitRequested);
        Click("Back");
        Frames(1);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheIntroShowsItsPanelsInTurnThenLoadsTheStartSceneAndItsTextsScrollOnce()
    {
        LoadMenu();
        Click("Play");
        // The second argument is 0.1, which the slot timings below are traced against.
        Frames(2, 0.1f);
        GameObject[] panels = Get<IntroManager>().introText;
        Text[] slots = Get<FadeScrollText>().slots.Select(s => s.text).ToArray();
        Assert.Equal((true, false), (panels[0].activeSelf, panels[1].activeSelf));
        Click("Next");
        Assert.Equal((false, true), (panels[0].activeSelf, panels[1].activeSelf));

        // After these frames no slot is visible yet; one more step shows slot 0 with FadeIn set.
        Frames(29, 0.1f);
        Assert.DoesNotContain(slots, s => s.gameObject.activeSelf);
        Frames(1, 0.1f);
        Assert.True(slots[0].gameObject.activeSelf && slots[0].GetComponent<Animator>().GetBool("FadeIn"));
        // Ten steps of 0.1 after FadeIn add up to slot 0's duration of 1, by which point FadeOut
        // is set.
        Frames(10, 0.1f);
        Assert.True(slots[0].GetComponent<Animator>().GetBool("FadeOut"));
        Frames(20, 0.1f);
        Assert.Equal((false, true), (slots[0].gameObject.activeSelf, slots[1].gameObject.activeSelf));
        Frames(40, 0.1f);
        // Once slot 1 has finished, neither slot becomes active again, so the texts scroll only
        // once.
        Assert.DoesNotContain(slots, s => s.gameObject.activeSelf);

        // This Next goes past the last of the two panels and loads Davenport.
        Click("Next");
        Frames(1);
        Assert.Equal("Davenport", SceneManager.GetActiveScene().name);
        Click("Menu");
        Frames(1);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheAudioSlidersSetTheMixerAndAMissingMixerDisablesTheSettings()
    {
        // The mixer is created outside Load so the assertions can read its parameters afterwards.
        AudioMixer mixer = new AudioMixer();
        Load(() =>
        {
            AudioSettings settings = Make<AudioSettings>("Audio Settings");
            settings.mainAudioMixer = mixer;
            (settings.MasterSlider, settings.SFXSlider, settings.BackgroundSlider) = (Make<Slider>("Master"), Make<Slider>("SFX"), Make<Slider>("Music"));
            settings.MasterSlider.onValueChanged.AddListener(settings.SetMasterVolume);
            settings.SFXSlider.onValueChanged.AddListener(settings.SetSFXVolume);
            settings.BackgroundSlider.onValueChanged.AddListener(settings.SetBackgroundVolume);
            // This second AudioSettings has no mixer and is expected to be disabled while the
            // first stays enabled.
            Make<AudioSettings>("Unmixed");
        });
        AudioSettings[] both = All<AudioSettings>();
        (both[0].MasterSlider.value, both[0].SFXSlider.value, both[0].BackgroundSlider.value) = (-10, -20, -30);
        Assert.Equal(new[] { -10f, -20f, -30f }, new[] { "Master", "SFX", "Music" }.Select(n => mixer.GetFloat(n, out float v) ? v : 0));
        Assert.Equal((true, false), (both[0].enabled, both[1].enabled));
    }

    [Fact]
    public void MusicQueuesIntroAndLoopGaplesslyAndFollowsZombieAggro()
    {
        LoadCity();
        // The start time is captured before any frames run so that schedule times can be compared
        // against it.
        double start = UnityEngine.AudioSettings.dspTime;
        AudioSource[] sources = Get<AudioManager>().source;
        Frames(55);
        Assert.Equal(("Intro 2", "Loop 2"), (sources[0].clip.name, sources[1].clip.name));
        // The intro is scheduled at start and the loop at start + 2, so the loop follows straight
        // on from the intro, to four decimal places.
        Assert.Equal(start, sources[0].scheduledTime, 4);
        Assert.Equal(start + 2, sources[1].scheduledTime, 4);

        foreach (ZombieBehaviour zombie in All<ZombieBehaviour>())
            zombie.SetTarget(player.transform);
        Frames(500);
        Assert.Equal("Intro 5", sources[0].clip.name);
        Assert.Equal(start + 12, sources[0].scheduledTime, 4);
    }

    [Fact]
    public void DeaggroFallsBackPastTracksThatCannotBeBacktrackedAndWithoutASpawnerTheFirstTrackLoops()
    {
        // Each clip is one second long: 44100 mono samples at 44100 Hz.
        AudioClip clip(string name) => AudioClip.Create(name, 44100, 1, 44100, false);
        void Music(bool spawner, int tracks, int first = 1)
        {
            Host.Reset();
            ZeroAggro();
            Load(() =>
            {
            if (spawner) Make<ZombieSpawner>("Spawner");
            AudioManager music = Make<AudioManager>("Music");
            // Track i exits at milestone i + first, and only track 1 has canBacktrack false.
            music.tracks = Enumerable.Range(0, tracks).Select(i => new DynamicLoop { loop = clip("Loop " + i), milestoneExit = i + first, canBacktrack = i != 1 }).ToArray();
            music.source = new[] { Make<AudioSource>("A"), Make<AudioSource>("B") };
            });
        }
        Music(true, 3);
        Frames(1);
        AudioSource[] sources = Get<AudioManager>().source;
        // With exits 1, 2 and 3, two aggros reach track 2. One deaggro then skips track 1, which
        // cannot be backtracked, and lands on track 0, giving Loop 2 then Loop 0.
        ZombieBehaviour.OnZombieAggro(Vector3.zero);
        ZombieBehaviour.OnZombieAggro(Vector3.zero);
        ZombieBehaviour.OnZombieDeaggro(Vector3.zero);
        Frames(110);
        Assert.Equal(new[] { "Loop 2", "Loop 0" }, sources.Select(s => s.clip.name));

        // With exits 2, 3 and 4, "+-+" leaves a net count of 1, below exit 2, so nothing moves.
        // "+++" then reaches 4, passing exits 2 and 3, so two milestones fire.
        Music(true, 3, 2);
        Frames(1);
        int moves = 0;
        AudioManager.OnMilestone += () => moves++;
        void Zombies(string turns)
        {
            foreach (char zombie in turns)
                (zombie == '+' ? ZombieBehaviour.OnZombieAggro : ZombieBehaviour.OnZombieDeaggro)(Vector3.zero);
        }
        Zombies("+-+");
        Assert.Equal(0, moves);
        Zombies("+++-");
        Assert.Equal(2, moves);

        // With no spawner and a single track, both sources end up on Loop 0, so that track
        // repeats; with zero tracks the manager disables itself.
        Music(false, 1);
        Frames(150);
        Assert.Equal(new[] { "Loop 0", "Loop 0" }, Get<AudioManager>().source.Select(s => s.clip.name));
        Music(false, 0);
        Frames(1);
        Assert.False(Get<AudioManager>().enabled);
    }

    [Fact]
    public void ZombieSoundsPlayOnAggroHurtAndDeath()
    {
        LoadCity(2);
        AudioSource source = Get<ZombieAggroSFX>().GetComponent<AudioSource>();
        ZombieBehaviour zombie = Get<ZombieBehaviour>();
        zombie.SetTarget(player.transform);
        // Aggro plays Groan, a 0.1 hit plays Hurt, and a hit of 1 plays Die, each read from the
        // source's lastOneShot.
        Assert.Equal("Groan", source.lastOneShot.name);
        zombie.GetComponent<NPCHealth>().Hit(0.1f, 1);
        Assert.Equal("Hurt", source.lastOneShot.name);
        zombie.GetComponent<NPCHealth>().Hit(1, 0);
        Assert.Equal("Die", source.lastOneShot.name);
    }
}
