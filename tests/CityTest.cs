/*
 * Base class for the city tests. LoadCity registers the map and Des Moines scenes, starts on the
 * map, enters Des Moines, runs the frames asked for, and then caches the player, its attack and
 * its body collider.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>Des Moines as the example builds it, entered from the map.</summary>
public abstract class CityTest : SceneTest
{
    protected GameObject player;
    protected PlayerAttack attack;
    protected Collider2D body;

    protected void LoadCity(int frames = 1)
    {
        Host.AddScene(Scenes.Overview, Scenes.BuildOverview);
        Host.AddScene(Scenes.DesMoines, Scenes.BuildDesMoines);
        Host.LoadFirstScene();
        SceneManager.LoadScene(Scenes.DesMoines);
        Frames(1 + frames);
        attack = Get<PlayerAttack>();
        player = attack.gameObject;
        body = player.GetComponent<Collider2D>();
    }

    /// <summary>
    /// Both see only components on active objects, so anything deactivated, such as a spent bullet,
    /// drops out of All.
    /// </summary>
    protected static T Get<T>() where T : Object => Object.FindObjectOfType<T>();
    protected static T[] All<T>() where T : Object => Object.FindObjectsOfType<T>();
    protected static string[] Texts() => All<FloatingText>().Select(f => f.GetComponentInChildren<Text>().text).ToArray();

    protected static void Aim(bool held, float x, float y)
    {
        Host.SetKey(KeyCode.LeftShift, held);
        Host.SetAxis("Horizontal", x);
        Host.SetAxis("Vertical", y);
        Frames(1);
    }
}
