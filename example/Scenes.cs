/*
 * Builds the two scenes in code and registers each build method with the host under its name.
 * Register must run before any load: the first AddScene gets build index 0, which is the scene
 * LoadFirstScene builds. The overview scene joins five city nodes with two-way roads under one
 * panning map, and they all share one thumbnail preview. The Des Moines scene wires a player, a
 * zombie template for a spawner, music, pickups, doors and an exit that names the overview scene.
 * The host runs each build with loading set, so no Awake runs until the build returns, and
 * inactive roots are not woken at all.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The build's scenes, made in code with their fields set as the Unity scenes hold them: the
/// overview map of Iowa and the city of Des Moines.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// These strings are the names SceneManager.LoadScene(string) looks up. DesMoines is also the
    /// scene name for the Des Moines node and the city key for its crates and persistent resources.
    /// </summary>
    public const string Overview = "Overview", DesMoines = "Des Moines";

    /// <summary>
    /// Registration order decides build indices: Overview is 0 and Des Moines is 1. Calling this
    /// twice adds duplicate entries, and LoadScene by name then finds the first of them.
    /// </summary>
    public static void Register()
    {
        Host.AddScene(Overview, BuildOverview);
        Host.AddScene(DesMoines, BuildDesMoines);
    }

    /// <summary>
    /// Starts the node with an empty neighbours array so that Road can append to it. A null scene
    /// leaves sceneLoad null.
    /// </summary>
    static CityNode City(string name, int population, float x, float y, string scene)
    {
        CityNode node = new GameObject(name, typeof(CityNode)).GetComponent<CityNode>();
        node.transform.position = new Vector3(x, y);
        node.cityName = name;
        node.population = population;
        node.sceneLoad = scene;
        node.neighbours = new CityNode.Path[0];
        return node;
    }

    /// <summary>
    /// Roads are undirected: each call appends a Path at both ends with the same mileage. Calling
    /// it again for the same pair adds a second pair of paths. Every append builds a new array.
    /// </summary>
    static void Road(CityNode a, CityNode b, int miles)
    {
        a.neighbours = a.neighbours.Append(new CityNode.Path { to = b, distance = miles }).ToArray();
        b.neighbours = b.neighbours.Append(new CityNode.Path { to = a, distance = miles }).ToArray();
    }

    static Text Label(Transform parent, string name)
    {
        Text text = new GameObject(name, typeof(Text)).GetComponent<Text>();
        text.transform.SetParent(parent);
        return text;
    }

    public static void BuildOverview()
    {
        Transform map = new GameObject("Map", typeof(PanMapView)).transform;
        map.GetComponent<PanMapView>().minBound = new Vector2(-100, -50);
        map.GetComponent<PanMapView>().maxBound = new Vector2(100, 50);
        // Positions are in map units, and the populations and names are plain data.
        CityNode davenport = City("Davenport", 101724, 165, 0, null);
        CityNode iowaCity = City("Iowa City", 74828, 115, -15, null);
        CityNode cedarRapids = City("Cedar Rapids", 137710, 110, 10, null);
        CityNode desMoines = City("Des Moines", 214133, 5, 0, DesMoines);
        CityNode councilBluffs = City("Council Bluffs", 62799, -125, 0, "Council Bluffs");
        // The six roads make Des Moines the only link west: Council Bluffs has one path, to Des
        // Moines. From Davenport, the Des Moines legs add to 57 + 114 = 171 miles through Iowa
        // City, or 80 + 127 = 207 through Cedar Rapids.
        Road(davenport, iowaCity, 57);
        Road(davenport, cedarRapids, 80);
        Road(cedarRapids, iowaCity, 27);
        Road(iowaCity, desMoines, 114);
        Road(cedarRapids, desMoines, 127);
        Road(desMoines, councilBluffs, 134);

        // One Thumbnail serves every node. Its five Text labels are children created under it.
        Thumbnail preview = new GameObject("Thumbnail", typeof(Thumbnail)).GetComponent<Thumbnail>();
        preview.CityName = Label(preview.transform, "City Name");
        preview.Population = Label(preview.transform, "Population");
        preview.Distance = Label(preview.transform, "Distance");
        preview.Time = Label(preview.transform, "Time");
        preview.Resources = Label(preview.transform, "Resources");
        // Each node gets the same preview reference and becomes a child of the map, alongside the
        // player below.
        foreach (CityNode node in new[] { davenport, iowaCity, cedarRapids, desMoines, councilBluffs })
        {
            node.preview = preview;
            node.transform.SetParent(map);
        }

        PlayerTravel player = new GameObject("Player", typeof(PlayerTravel)).GetComponent<PlayerTravel>();
        player.travelSpeed = 10;
        player.transform.SetParent(map);

        InfoBannerUI banner = new GameObject("Info Banner", typeof(InfoBannerUI)).GetComponent<InfoBannerUI>();
        banner.day = Label(banner.transform, "Day");
        banner.hour = Label(banner.transform, "Hour");
        banner.resources = Label(banner.transform, "Resources");
        banner.health = Label(banner.transform, "Health");

        GameObject camp = new GameObject("Camp Button", typeof(Button), typeof(CampButtonController), typeof(TooltipPrompt));
        // Both listeners are attached to the same onClick, so one click runs the camp controller's
        // handler and then player.NextDay.
        camp.GetComponent<Button>().onClick.AddListener(camp.GetComponent<CampButtonController>().OnButtonClick);
        camp.GetComponent<Button>().onClick.AddListener(player.NextDay);
        camp.GetComponent<TooltipPrompt>().text = "Camp until the day ends";
        // The tooltip is a separate root with one Text child, and nothing else here keeps a
        // reference to it.
        Label(new GameObject("Tooltip", typeof(Tooltip)).transform, "Text");
    }

    /// <summary>
    /// Puts T first in the component list and then appends the extra types. It returns the T
    /// component, and a null parent leaves the object at the root.
    /// </summary>
    static T Make<T>(string name, Transform parent = null, params System.Type[] more) where T : Component
    {
        GameObject go = new GameObject(name, more.Prepend(typeof(T)).ToArray());
        go.transform.SetParent(parent);
        return go.GetComponent<T>();
    }

    /// <summary>
    /// Prompts are Animator objects deactivated at once. Since this happens during the build, their
    /// scripts do not wake until something activates them.
    /// </summary>
    static GameObject Prompt(string name, Transform parent)
    {
        GameObject prompt = Make<Animator>(name, parent).gameObject;
        prompt.SetActive(false);
        return prompt;
    }

    public static void BuildDesMoines()
    {
        Transform ui = new GameObject("Canvas").transform;
        FloatingTextPool pool = Make<FloatingTextPool>("Floating Text", ui);
        // Fills the pool with four FloatingText children, "Text 0" to "Text 3". Each has an
        // Animation and a Text child named "Label".
        for (int i = 0; i < 4; i++)
            Label(Make<FloatingText>("Text " + i, pool.transform, typeof(Animation)).transform, "Label");
        Make<HitFeeback>("Hit Feedback", ui, typeof(Animation));
        Make<GameOver>("Game Over", ui);
        GameOverPrompt gameOver = Make<GameOverPrompt>("Game Over Prompt", ui);
        gameOver.delay = 1;
        gameOver.gameOverText = Prompt("Game Over Text", ui);
        gameOver.respawnPrompt = Prompt("Respawn Prompt", ui);
        gameOver.quitPrompt = Prompt("Quit Prompt", ui);
        Make<KeyTutorialPrompt>("Aim Prompt", ui, typeof(Animation)).keys = new[] { KeyCode.LeftShift };
        Make<TouchTutorialPrompt>("Tap Prompt", ui, typeof(Animation)).minTap = 2;

        GameObject player = new GameObject("Player", typeof(PlayerMovement), typeof(PlayerAttack), typeof(PlayerHealth),
            typeof(PlayerHealthTaunt), typeof(DropScent), typeof(Rigidbody2D), typeof(CircleCollider2D));
        Make<Animator>("Sprite", player.transform, typeof(SpriteRenderer), typeof(SortOrderInLayerByPosition));
        // Only the scent child's collider is set as a trigger. The player's own CircleCollider2D
        // keeps the default, which is not a trigger.
        Make<PlayerScent>("Scent", player.transform, typeof(CircleCollider2D)).GetComponent<CircleCollider2D>().isTrigger = true;
        player.GetComponent<PlayerHealth>().AffectSpeed = true;
        player.GetComponent<DropScent>().maxCount = 3;
        player.GetComponent<DropScent>().scentParent = new GameObject("Scents").transform;
        PlayerAttack attack = player.GetComponent<PlayerAttack>();
        attack.bulletParent = new GameObject("Bullets").transform;
        // The bullet is a root object deactivated during the build, so its scripts never wake
        // while attack.bullet refers to it.
        attack.bullet = Make<Bullet>("Bullet", null, typeof(CircleCollider2D));
        attack.bullet.gameObject.SetActive(false);
        attack.shotgunSpread = 0.2f;

        Make<CameraFollow>("Main Camera").target = player.transform;
        Transform tileMap = Make<SortOrderInLayerByPositionTileMap>("Tile Map").transform;
        tileMap.position = new Vector3(0, 3);
        Make<SpriteRenderer>("Tiles", tileMap);

        Joystick joystick = Make<Joystick>("Joystick");
        joystick.gameObject.tag = "GameController";
        joystick.background = Make<RectTransform>("Background", joystick.transform);
        joystick.track = Make<RectTransform>("Track", joystick.transform);

        ZombieBehaviour zombie = Make<ZombieBehaviour>("Zombie", null, typeof(NPCHealth), typeof(CircleCollider2D));
        Make<Animator>("Sprite", zombie.transform, typeof(FixRotation));
        // The chained assignments give equal minimum and maximum values, so the speed and the
        // attack rate each have no spread.
        zombie.minMoveSpeed = zombie.maxMoveSpeed = 2;
        zombie.minAttackRate = zombie.maxAttackRate = 0.5f;
        zombie.damage = 5;
        // The zombie is deactivated before it is handed to the spawner as obj, so this instance
        // never wakes on its own.
        zombie.gameObject.SetActive(false);
        ZombieSpawner spawner = Make<ZombieSpawner>("Zombie Spawner");
        spawner.obj = zombie.gameObject;
        spawner.maxCount = 2;
        spawner.parent = new GameObject("Zombies").transform;
        InfiniSpawn spawn = Make<InfiniSpawn>("Spawn Points");
        // Each position becomes a new root Transform named "Spawn Point", at x = 5, 40 and -40 on
        // y = 0.
        spawn.spawnPoints = new[] { new Vector3(5, 0), new Vector3(40, 0), new Vector3(-40, 0) }
            .Select(p => { Transform t = new GameObject("Spawn Point").transform; t.position = p; return t; }).ToArray();

        AudioManager music = Make<AudioManager>("Music");
        // Two tracks with milestoneExit 2 and 5. Each intro is 88200 samples at 44100 Hz, which is
        // 2 seconds, and each loop is 441000 samples, which is 10 seconds. Both clips are stereo.
        music.tracks = new[] { 2, 5 }.Select(exit => new DynamicLoop {
            intro = AudioClip.Create("Intro " + exit, 88200, 2, 44100, false),
            loop = AudioClip.Create("Loop " + exit, 441000, 2, 44100, false), milestoneExit = exit }).ToArray();
        music.source = new[] { Make<AudioSource>("Source A", music.transform), Make<AudioSource>("Source B", music.transform) };
        ZombieAggroSFX sfx = Make<ZombieAggroSFX>("Zombie Sounds", null, typeof(AudioSource));
        // Each sound set holds one mono clip of 22050 samples at 44100 Hz, which is half a second.
        sfx.aggroSfx = new[] { AudioClip.Create("Groan", 22050, 1, 44100, false) };
        sfx.hurtSfx = new[] { AudioClip.Create("Hurt", 22050, 1, 44100, false) };
        sfx.dieSfx = new[] { AudioClip.Create("Die", 22050, 1, 44100, false) };

        GunPickUp gun = Make<GunPickUp>("Pistol", null, typeof(CircleCollider2D));
        gun.transform.position = new Vector3(3, 3);
        (gun.player, gun.type, gun.ammo) = (attack, PlayerWeapon.PISTOL, 12);
        gun.TutorialPrompt = Prompt("Shoot Prompt", ui);
        // With i = 1 and 2 the crates sit at (-5, 5) and (-10, 5). Both carry the DesMoines key
        // that PersistentResources also uses.
        foreach (int i in new[] { 1, 2 })
        {
            ResourcePickUp crate = Make<ResourcePickUp>("Crate " + i, null, typeof(CircleCollider2D));
            crate.cityName = DesMoines;
            crate.transform.position = new Vector3(-5 * i, 5);
        }
        Make<PersistentResources>("Persistent Resources").cityName = DesMoines;

        DoorBehaviour door = Make<DoorBehaviour>("Door", null, typeof(CircleCollider2D));
        // Each door's model is a collider on its own child object, which also carries an Animator.
        // Only the back door sets startOpen.
        door.model = Make<CircleCollider2D>("Door Model", door.transform, typeof(Animator));
        DoorBehaviour backDoor = Make<DoorBehaviour>("Back Door", null, typeof(CircleCollider2D));
        backDoor.model = Make<CircleCollider2D>("Door Model", backDoor.transform, typeof(Animator));
        backDoor.startOpen = true;
        Make<_TutorialDoorInteraction>("Door Tutorial").TutorialPrompt = new[] { Prompt("Door Prompt", ui) };

        CityExitBound exit = Make<CityExitBound>("City Exit", null, typeof(CircleCollider2D));
        exit.transform.position = new Vector3(0, -20);
        exit.GetComponent<CircleCollider2D>().isTrigger = true;
        // overviewMap holds the Overview scene name, the same one registered in Register.
        exit.overviewMap = Overview;
        _TutorialCityBounds bounds = Make<_TutorialCityBounds>("City Bounds");
        // The exit wall collider is a child of the exit, so it sits at the exit's position.
        bounds.cityBounds = new Collider2D[] { Make<CircleCollider2D>("Exit Wall", exit.transform) };
        bounds.TutorialPrompt = Prompt("Exit Prompt", ui);
    }
}
