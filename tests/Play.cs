using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine is one per process, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts a scene as the example does, from an empty PlayerPrefs unless the test saved some first.
public static class Play
{
    public static StringWriter output;

    public static void Fresh()
    {
        PlayerPrefs.DeleteAll();
        Engine.quitRequested = false;
        output = new StringWriter();
        System.Console.SetOut(output);
    }

    public static T Load<T>(int level) where T : Component
    {
        Scenes.Register();
        Engine.Load(level);
        Frames(1);
        return Object.FindObjectOfType<T>();
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame();
        }
    }

    public static GameObject Find(string name)
    {
        return Engine.Objects.First(o => o.name == name);
    }

    // Runs frames until the first zombie on the road clings to the car, and returns its slot.
    public static Transform Cling(VehicleControl car)
    {
        for (int i = 0; i < 300 && car.enemyPos.All(s => s.childCount == 0); i++)
        {
            Engine.Frame();
        }
        return car.enemyPos.Single(s => s.childCount == 1);
    }
}
