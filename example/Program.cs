using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays Unity's part: loads the overview map with the player in Davenport, hovers and clicks Des
/// Moines, two roads away, and steps frames until the player arrives and the city loads.
/// </summary>
public static class Program
{
    public static int Main()
    {
        Scenes.Register();
        Host.LoadFirstScene();
        Host.Step(0.1f, 11); // the map ignores clicks for its first second

        CityNode desMoines = UnityEngine.Object.FindObjectsOfType<CityNode>().First(n => n.cityName == Scenes.DesMoines);
        desMoines.OnPointerEnter(new PointerEventData());
        Thumbnail preview = desMoines.preview;
        Console.WriteLine("Hover: " + string.Join(" | ", new[] { preview.CityName, preview.Population, preview.Distance, preview.Time, preview.Resources }.Select(t => t.text)));
        desMoines.OnPointerExit(new PointerEventData());

        desMoines.OnPointerClick(new PointerEventData());
        Transform player = PlayerTravel.instance.transform;
        for (int frame = 1; SceneManager.GetActiveScene().name == Scenes.Overview && frame <= 400; frame++)
        {
            Host.Step(0.1f);
            if (frame % 40 == 0)
                Console.WriteLine("Travelling: " + player.position + ", day " + GameData.daysElapsed + " hour " + GameData.hoursElapsed);
        }

        string scene = SceneManager.GetActiveScene().name;
        Console.WriteLine("Arrived: scene " + scene + ", day " + GameData.daysElapsed + " hour " + GameData.hoursElapsed);
        Host.Step(0.1f, 10);
        return scene == Scenes.DesMoines ? 0 : 1;
    }
}
