using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The build's scenes, made in code with their fields set as the Unity scenes hold them: the
/// overview map of Iowa and the city of Des Moines.
/// </summary>
public static class Scenes
{
    public const string Overview = "Overview", DesMoines = "Des Moines";

    public static void Register()
    {
        Host.AddScene(Overview, BuildOverview);
        Host.AddScene(DesMoines, BuildDesMoines);
    }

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

    static void Road(CityNode a, CityNode b, int miles)
    {
        a.neighbours = a.neighbours.Append(new CityNode.Path { to = b, distance = miles }).ToArray();
        b.neighbours = b.neighbours.Append(new CityNode.Path { to = a, distance = miles }).ToArray();
    }

    public static Text Label(Transform parent, string name)
    {
        Text text = new GameObject(name, typeof(Text)).GetComponent<Text>();
        text.transform.SetParent(parent);
        return text;
    }

    static void BuildOverview()
    {
        Transform map = new GameObject("Map", typeof(PanMapView)).transform;
        map.GetComponent<PanMapView>().minBound = new Vector2(-100, -50);
        map.GetComponent<PanMapView>().maxBound = new Vector2(100, 50);
        CityNode davenport = City("Davenport", 101724, 165, 0, null);
        CityNode iowaCity = City("Iowa City", 74828, 115, -15, null);
        CityNode cedarRapids = City("Cedar Rapids", 137710, 110, 10, null);
        CityNode desMoines = City("Des Moines", 214133, 5, 0, DesMoines);
        CityNode councilBluffs = City("Council Bluffs", 62799, -125, 0, "Council Bluffs");
        Road(davenport, iowaCity, 57);
        Road(davenport, cedarRapids, 80);
        Road(cedarRapids, iowaCity, 27);
        Road(iowaCity, desMoines, 114);
        Road(cedarRapids, desMoines, 127);
        Road(desMoines, councilBluffs, 134);

        Thumbnail preview = new GameObject("Thumbnail", typeof(Thumbnail)).GetComponent<Thumbnail>();
        preview.CityName = Label(preview.transform, "City Name");
        preview.Population = Label(preview.transform, "Population");
        preview.Distance = Label(preview.transform, "Distance");
        preview.Time = Label(preview.transform, "Time");
        preview.Resources = Label(preview.transform, "Resources");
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
        camp.GetComponent<Button>().onClick.AddListener(camp.GetComponent<CampButtonController>().OnButtonClick);
        camp.GetComponent<Button>().onClick.AddListener(player.NextDay);
        camp.GetComponent<TooltipPrompt>().text = "Camp until the day ends";
        Label(new GameObject("Tooltip", typeof(Tooltip)).transform, "Text");
    }

    static void BuildDesMoines()
    {
        GameObject player = new GameObject("Player", typeof(PlayerMovement), typeof(Rigidbody2D), typeof(CircleCollider2D));
        new GameObject("Sprite", typeof(Animator)).transform.SetParent(player.transform);

        new GameObject("Main Camera", typeof(CameraFollow)).GetComponent<CameraFollow>().target = player.transform;

        Joystick joystick = new GameObject("Joystick", typeof(Joystick)).GetComponent<Joystick>();
        joystick.gameObject.tag = "GameController";
        joystick.background = new GameObject("Background", typeof(RectTransform)).GetComponent<RectTransform>();
        joystick.track = new GameObject("Track", typeof(RectTransform)).GetComponent<RectTransform>();
        joystick.background.SetParent(joystick.transform);
        joystick.track.SetParent(joystick.transform);

        GameObject exit = new GameObject("City Exit", typeof(CityExitBound), typeof(CircleCollider2D));
        exit.transform.position = new Vector3(0, -20);
        exit.GetComponent<CircleCollider2D>().isTrigger = true;
        exit.GetComponent<CityExitBound>().overviewMap = Overview;
    }
}
