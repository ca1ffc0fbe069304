using System;
using System.IO;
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
