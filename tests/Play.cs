using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts a scene through the host, with the standard output and error captured.</summary>
public static class Play
{
    public static StringWriter Out, Err;

    public static void Start(string scene, params string[] lines)
    {
        Out = new StringWriter();
        Err = new StringWriter();
        Console.SetOut(Out);
        Console.SetError(Err);
        Host.Start(scene);
        Steps(lines);
    }

    public static void Steps(params string[] lines)
    {
        foreach (string line in lines) Host.Step(line);
    }

    public static T Get<T>(string name) => Host.Find(name).GetComponent<T>();
}

public static class Level
{
    public static GameObject Player => Host.Find("Player");
    public static int Health => Player.GetComponent<Health>().CurrentHealth;

    /// <summary>The first live enemy, put where the test wants it.</summary>
    public static GameObject Enemy(float x, float y)
    {
        GameObject enemy = System.Linq.Enumerable.First(Engine.Objects, g => g.tag == "Enemy");
        enemy.transform.position = new Vector3(x, y);
        return enemy;
    }

    public static string Counter(GameObject enemy) =>
        Play.Get<TMPro.TextMeshProUGUI>(enemy.name.Replace("(Clone)", "")).text;
}
