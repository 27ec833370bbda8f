/*
 * Checks the city map scene and the static GameData clock and supplies. LoadMap registers the
 * scenes, adds a one-object Council Bluffs scene so that a trip there has a scene to load, and
 * runs frames. The CityNode components are then driven through their pointer handlers and the Host
 * mouse. Results are read back from GameData, from the preview, banner and tooltip texts, and from
 * the active scene. The last three tests call GameData directly without loading any scene.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MapTests : SceneTest
{
    /// <summary>
    /// Takes the first CityNode on an active object with that cityName; if none matches, First
    /// throws.
    /// </summary>
    static CityNode Node(string name) => Object.FindObjectsOfType<CityNode>().First(n => n.cityName == name);

    static void LoadMap(int frames)
    {
        Scenes.Register();
        Host.AddScene("Council Bluffs", () => new GameObject("Street"));
        Host.LoadFirstScene();
        Frames(frames);
    }

    [Fact]
    public void HoveringACityPreviewsTheShortestRoadAndLeavingHidesIt()
    {
        LoadMap(1);
        GameData.hoursElapsed = 10;
        CityNode desMoines = Node("Des Moines");

        desMoines.OnPointerEnter(new PointerEventData());
        Thumbnail preview = desMoines.preview;
        Assert.True(preview.gameObject.activeSelf);
        Assert.Equal(new[] { "Des Moines", "Population: 214133", "Distance: 171 miles", "ETA: 17 hours", "Resources Needed: 1" },
            new[] { preview.CityName, preview.Population, preview.Distance, preview.Time, preview.Resources }.Select(t => t.text));

        desMoines.OnPointerExit(new PointerEventData());
        Assert.False(preview.gameObject.activeSelf);
    }

    [Fact]
    public void ClickingACityTravelsItsRoadsWhileTimePassesAndLoadsItOnArrival()
    {
        LoadMap(60);
        // Two supplies allow the trip. playerPos is set to the destination as soon as the click
        // lands, and the route passes Iowa City first.
        GameData.playerResource = 2;
        Node("Council Bluffs").OnPointerClick(new PointerEventData());
        Assert.Equal("Council Bluffs", GameData.playerPos);

        Transform player = PlayerTravel.instance.transform;
        Frames(10, 0.1f);
        Assert.True(player.position.y < 0, "heads for Iowa City, the first road's end");
        float longestStep = 0;
        // Up to 400 short frames run until the scene changes. The largest step in one frame must
        // stay under 2 units, and arriving costs a day and one of the two supplies.
        for (int i = 0; i < 400 && SceneManager.GetActiveScene().name == Scenes.Overview; i++)
        {
            Vector3 before = player.position;
            Frames(1, 0.1f);
            longestStep = System.Math.Max(longestStep, (player.position - before).magnitude);
        }

        Assert.True(longestStep < 2, "each road is travelled in its own hours, about one map unit a frame, not " + longestStep);

        Assert.Equal("Council Bluffs", SceneManager.GetActiveScene().name);
        Assert.Equal((1, 1), (GameData.daysElapsed, GameData.playerResource));
    }

    [Fact]
    public void ClicksWaitForTheSleepAndTheSuppliesAndACityWithoutSceneOnlyStops()
    {
        LoadMap(1);
        // A click one frame after loading and a later click on Council Bluffs both leave the
        // player in Davenport. Iowa City, clicked after 60 frames, is reached, and because it has
        // no scene of its own the map stays loaded.
        Node("Iowa City").OnPointerClick(new PointerEventData());
        Frames(60);
        Node("Council Bluffs").OnPointerClick(new PointerEventData());
        Assert.Equal("Davenport", GameData.playerPos);

        Node("Iowa City").OnPointerClick(new PointerEventData());
        Frames(60, 0.1f);
        Assert.Equal("Iowa City", GameData.playerPos);
        Assert.True((PlayerTravel.instance.transform.position - Node("Iowa City").transform.position).magnitude <= 10);
        Assert.Equal(Scenes.Overview, SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void PathsFollowTheRoadsInTravelOrderAndUnreachableCitiesAreZeroMilesAwayAndStayed()
    {
        LoadMap(0);
        // Ames is built inactive so that its name and empty road list are set before
        // SetActive(true) awakens the node. With no roads it cannot be reached, and its distance
        // comes out as 0 miles.
        GameObject lone = new GameObject("Ames");
        lone.SetActive(false);
        lone.AddComponent<CityNode>().cityName = "Ames";
        lone.GetComponent<CityNode>().neighbours = new CityNode.Path[0];
        lone.SetActive(true);
        Frames(60);
        Node("Ames").OnPointerClick(new PointerEventData());
        Assert.Equal("Davenport", GameData.playerPos);
        AStarPathfinding pathfinder = new AStarPathfinding();
        pathfinder.GenerateGraph(Object.FindObjectsOfType<CityNode>());

        // The path lists the cities in travel order from start to goal, 305 miles along the roads.
        Assert.Equal(new[] { "Davenport", "Iowa City", "Des Moines", "Council Bluffs" },
            pathfinder.FindPath(Node("Davenport"), Node("Council Bluffs")).Select(c => c.cityName));
        Assert.Equal(305, pathfinder.CalcPath(Node("Davenport"), Node("Council Bluffs")));
        Assert.Equal(0, pathfinder.CalcPath(Node("Davenport"), Node("Ames")));
    }

    [Fact]
    public void CampingIsOfferedOnlyToTheHurtWithSuppliesAndRunsTheHoursToTheDaysEnd()
    {
        // firstInstance is private and static, so reflection resets it to make this button the
        // session's first.
        typeof(CampButtonController).GetField("firstInstance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, true);
        (GameData.playerResource, GameData.playerHealth) = (2, 0.5f);
        LoadMap(1);
        Button button = Object.FindObjectOfType<Button>();
        Assert.False(button.interactable, "the session's first camp button starts disabled");
        // The button becomes interactable only when health is below full and at least 2 supplies
        // are held; full health or a single supply keeps it off.
        GameData.playerHealth = 1;
        Frames(1);
        Assert.False(button.interactable);
        GameData.playerHealth = 0.5f;
        GameData.playerResource = 1;
        Frames(1);
        Assert.False(button.interactable);
        GameData.playerResource = 2;
        Frames(1);
        Assert.True(button.interactable);

        // Camping from hour 20 disables the button, passes one hour in 24 frames and reaches the
        // day's end by frame 100. The new day takes one supply and heals to full.
        GameData.hoursElapsed = 20;
        button.OnPointerClick(new PointerEventData());
        Frames(1);
        Assert.False(button.interactable);
        Frames(24);
        Assert.Equal(21, GameData.hoursElapsed);
        Frames(76);
        Assert.Equal((1, 0, 1, 1f), (GameData.daysElapsed, GameData.hoursElapsed, GameData.playerResource, GameData.playerHealth));
    }

    [Fact]
    public void TheBannerShowsDayHourSuppliesAndHealthOutOf100()
    {
        LoadMap(1);
        (GameData.daysElapsed, GameData.hoursElapsed, GameData.playerResource, GameData.playerHealth) = (2, 5, 3, 0.456f);
        Frames(1);
        InfoBannerUI banner = Object.FindObjectOfType<InfoBannerUI>();
        Assert.Equal(new[] { "Day: 2", "Hour: 5", "Resources: 3", "Health: 46" },
            new[] { banner.day, banner.hour, banner.resources, banner.health }.Select(t => t.text));
    }

    [Fact]
    public void TheMapPansWithTheRightDragInsideItsBounds()
    {
        LoadMap(1);
        Transform map = Object.FindObjectOfType<PanMapView>().transform;
        // The drag moves the map by the mouse's movement. The jump to (500, -200) clamps at (100,
        // -50), and releasing the button leaves the map there.
        Host.SetMouse(new Vector3(0, 0), true);
        Frames(1);
        Host.SetMouse(new Vector3(30, 10), true);
        Frames(1);
        Assert.Equal(new Vector3(30, 10), map.position);
        Host.SetMouse(new Vector3(500, -200), true);
        Frames(1);
        Assert.Equal(new Vector3(100, -50), map.position);
        Host.SetMouse(new Vector3(0, 0), false);
        Frames(1);
        Assert.Equal(new Vector3(100, -50), map.position);
    }

    [Fact]
    public void TheTooltipShowsThePromptsTextAtTheMouseUntilThePointerLeaves()
    {
        LoadMap(1);
        TooltipPrompt prompt = Object.FindObjectOfType<TooltipPrompt>();
        Host.SetMouse(new Vector3(40, 30), false);
        // The tooltip opens at the current mouse position with the prompt's text, and hides as
        // soon as the pointer leaves.
        prompt.OnPointerEnter(new PointerEventData());
        Frames(1);
        Tooltip tooltip = Object.FindObjectOfType<Tooltip>();
        Assert.Equal("Camp until the day ends", tooltip.GetComponentInChildren<Text>().text);
        Assert.Equal(new Vector3(40, 30), tooltip.transform.position);

        prompt.OnPointerExit(new PointerEventData());
        Assert.False(tooltip.gameObject.activeSelf);
    }

    [Fact]
    public void GameTimeAddsAnHourPerWholeUnitAndADayUsesASupplyAndHeals()
    {
        int hours = 0, depleted = 0;
        GameData.OnHourElapsed += () => hours++;
        GameData.OnAllResourcesDepleted += () => depleted++;
        // Three calls worth 0.5, 0.7 and 3 units add two hours and raise OnHourElapsed twice.
        GameData.ProcessTime(0.5f);
        GameData.ProcessTime(0.7f);
        GameData.ProcessTime(3);
        Assert.Equal((2, 2), (GameData.hoursElapsed, hours));

        (GameData.hoursElapsed, GameData.playerResource, GameData.playerHealth) = (23, 1, 0.3f);
        GameData.ProcessTime(1);
        Assert.Equal((1, 0, 0, 1f, 1), (GameData.daysElapsed, GameData.hoursElapsed, GameData.playerResource, GameData.playerHealth, depleted));
    }

    [Fact]
    public void SuppliesClampAtZeroAndADeathTakesBackWhatWasNotConfirmed()
    {
        ResourcePickUp pickUp = Make<ResourcePickUp>("Crate");
        // A crate is worth 5. Once 5 are confirmed, another pick-up makes 10, and ClearResources
        // drops back to the confirmed 5.
        GameData.AddResource(pickUp);
        GameData.ConfirmResources();
        Assert.Equal(10, GameData.AddResource(pickUp));
        GameData.ClearResources();
        Assert.Equal(5, GameData.GetResourceCount());

        bool depleted = false;
        GameData.OnAllResourcesDepleted += () => depleted = true;
        // Taking 7 from 5 clamps at 0 and raises the depleted event. Adding 5 and taking 3
        // afterwards still clears back to the 0 left by that depletion.
        Assert.Equal(0, GameData.DepleteResource(7));
        Assert.True(depleted);
        GameData.AddResource(pickUp);
        GameData.DepleteResource(3);
        GameData.ClearResources();
        Assert.Equal(0, GameData.GetResourceCount());
    }

    [Fact]
    public void ANewGameStartsInDavenportWithEverythingCleared()
    {
        // Creating a CityData registers it in CityData.cities under its name. Reset must empty its
        // removed list and restore Davenport, day 0 and full health, and clearing afterwards
        // leaves no supplies.
        new CityData("Iowa City", 1, Vector3.zero).removedResources.Add("Crate");
        GameData.AddResource(Make<ResourcePickUp>("Crate"));
        (GameData.playerPos, GameData.daysElapsed, GameData.playerHealth) = ("Iowa City", 3, 0.2f);
        GameData.Reset();
        GameData.ClearResources();
        Assert.Equal(("Davenport", 0, 0, 1f), (GameData.playerPos, GameData.daysElapsed, GameData.playerResource, GameData.playerHealth));
        Assert.Empty(CityData.cities["Iowa City"].removedResources);
    }
}
