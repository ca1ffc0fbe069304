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

public static class Kitchen
{
    /// <summary>Enters a cooking scene as if the fight level had saved these counts.</summary>
    public static CookingGamemodeManager Enter(string scene, params int[] saved)
    {
        Play.Start("Level1");
        saved.CopyTo(Scenes.InventoryData.inventory, 0);
        UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
        Play.Steps("1");
        return Play.Get<CookingGamemodeManager>("CookingGamemodeManager");
    }

    /// <summary>The falling tiles; the ghosts are the faint ones.</summary>
    public static GameObject[] Tiles => Engine.Objects.Where(g => g.name == "Tile(Clone)" && g.activeInHierarchy && g.GetComponent<SpriteRenderer>().color.a == 1).ToArray();

    public static string Bubble => Play.Get<UnityEngine.UI.Image>("Bubble").sprite.name;

    /// <summary>Plays frames, pressing each tile's lane key as it reaches its ghost, as a player reading the screen.</summary>
    public static void PlayLanes(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            GameObject tile = Tiles.FirstOrDefault(t => t.transform.position.y + 4 < 0.35f);
            Play.Steps(tile ? $"1 {(int)Lane(tile) + 1}" : "1");
        }
    }

    /// <summary>The lane a tile falls in, from its x: lanes stand at -8, -6, -4, -2 and 0.</summary>
    public static KeyPressId Lane(GameObject tile) => (KeyPressId)((int)(tile.transform.position.x + 8) / 2);
}
