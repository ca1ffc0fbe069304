using System;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the game from typed lines, a line a step: "N key..." holds keys for N frames; "click NAME",
/// "enter NAME" and "exit NAME" send pointer events to the active object of that name; "mouse X Y" moves
/// the pointer; "show" prints the screen.
/// </summary>
public static class Host
{
    private static GameObject _hovered;
    public static bool Quit { get; private set; }

    public static void Start(string scene)
    {
        Engine.Reset();
        Scenes.Register();
        Quit = false;
        Application.quitting -= OnQuit;
        Application.quitting += OnQuit;
        SceneManager.LoadScene(scene);
    }

    private static void OnQuit() => Quit = true;

    public static void Step(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        switch (words[0])
        {
            case "show":
                Console.Out.Write(Show());
                return;
            case "mouse":
                Input.mousePosition = new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
                if (_hovered) Pointer(_hovered, ExecuteEvents.pointerMoveHandler);
                return;
            case "click":
                Pointer(Find(words[1]), ExecuteEvents.pointerClickHandler);
                return;
            case "enter":
                _hovered = Find(words[1]);
                Pointer(_hovered, ExecuteEvents.pointerEnterHandler);
                return;
            case "exit":
                Pointer(Find(words[1]), ExecuteEvents.pointerExitHandler);
                _hovered = null;
                return;
        }
        if (!int.TryParse(words[0], out int frames))
        {
            Console.Error.WriteLine($"unknown line: {line}");
            return;
        }
        Keyboard.current.Hold(words.Skip(1));
        for (int i = 0; i < frames && !Quit; i++) Engine.Frame();
    }

    public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

    /// <summary>Sends a pointer event in a frame of its own, with no key held.</summary>
    private static void Pointer<T>(GameObject target, ExecuteEvents.EventFunction<T> handler) where T : IEventSystemHandler
    {
        if (!target)
        {
            Console.Error.WriteLine("no such active object");
            return;
        }
        Keyboard.current.Hold(new string[0]);
        Engine.Frame(() => ExecuteEvents.Execute(target, new PointerEventData { position = Input.mousePosition }, handler));
    }

    /// <summary>
    /// The scene and time scale, then each active object that draws: name, position, sprite, alpha below 1,
    /// "greyed" for a Button that is not interactable, and text.
    /// </summary>
    public static string Show()
    {
        var screen = new StringBuilder($"scene {SceneManager.GetActiveScene().name}, time scale {Time.timeScale.ToString(CultureInfo.InvariantCulture)}\n");
        foreach (GameObject go in Engine.Objects.Where(g => g.activeInHierarchy && Draws(g)))
        {
            screen.Append($"{go.name} {(Vector2)go.transform.position}");
            SpriteRenderer renderer = go.GetComponent<SpriteRenderer>();
            Color? color = renderer?.color ?? go.GetComponent<Graphic>()?.color;
            Sprite sprite = renderer?.sprite ?? go.GetComponent<Image>()?.sprite;
            if (sprite) screen.Append($" {sprite.name}");
            if (color?.a < 1) screen.Append($" alpha {color.Value.a.ToString("0.##", CultureInfo.InvariantCulture)}");
            if (go.GetComponent<Button>() is Button button && !button.interactable) screen.Append(" greyed");
            if (go.GetComponent<TextMeshProUGUI>() is TextMeshProUGUI text) screen.Append($" \"{text.text}\"");
            screen.Append('\n');
        }
        return screen.ToString();
    }

    private static bool Draws(GameObject go)
    {
        if (go.GetComponent<SpriteRenderer>() is SpriteRenderer sprite && sprite.enabled) return true;
        if (!(go.GetComponent<Graphic>() is Graphic graphic && graphic.enabled)) return false;
        bool underCanvas = false;
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            if (t.GetComponent<Canvas>() is Canvas canvas)
            {
                if (!canvas.enabled) return false;
                underCanvas = true;
            }
        }
        return underCanvas;
    }
}
