using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a new game: the engine's objects are gone, the game's static events are
/// unhooked, the music's aggro count is zero and GameData and the city list are new.
/// </summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        Host.Reset();
        foreach (FieldInfo f in typeof(GameData).Assembly.GetTypes().SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
            if (typeof(Delegate).IsAssignableFrom(f.FieldType))
                f.SetValue(null, null);
        GameData.Reset();
        GameData.pistolAmmo = GameData.shotgunAmmo = GameData.arAmmo = 0;
        CityData.cities.Clear();
        ZeroAggro();
    }

    protected static void ZeroAggro() =>
        typeof(AudioManager).GetField("aggro", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 0);

    protected static void Load(Action build)
    {
        Host.AddScene("Test", build);
        Host.LoadFirstScene();
    }

    protected static void Frames(int count, float dt = 0.02f) => Host.Step(dt, count);

    protected static T Make<T>(string name, params Type[] more) where T : Component =>
        new GameObject(name, more.Prepend(typeof(T)).ToArray()).GetComponent<T>();
}
