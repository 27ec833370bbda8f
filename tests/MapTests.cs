using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class MapTests : SceneTest
{
    static CityNode Node(string name) => Object.FindObjectsOfType<CityNode>().First(n => n.cityName == name);

    [Fact]
    public void HoveringACityPreviewsTheShortestRoadAndLeavingHidesIt()
    {
        Scenes.Register();
        Host.LoadFirstScene();
        Frames(1);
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
}
