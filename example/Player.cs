using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part and the player's hands: starts the game, turns commands into taps, drags,
/// keys and time, and prints what the screen shows.
/// </summary>
public static class Player
{
    /// <summary>
    /// Loads scene 0 and runs its first frame.
    /// </summary>
    public static void Start()
    {
        Scenes.Register();
        Engine.LoadScene(0);
        Engine.Frame();
    }

    public static void Command(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "tap" when words.Length > 1: Tap(string.Join(' ', words.Skip(1))); break;
            case "drag" when words.Length == 4: Drag(int.Parse(words[1]), int.Parse(words[2]), int.Parse(words[3])); break;
            case "key" when words.Length == 2 && words[1] == "escape": Escape(); break;
            case "wait" when words.Length == 2: Engine.Run(float.Parse(words[1])); break;
            default: Console.WriteLine("Commands: tap NAME, drag SLOT COL ROW, key escape, wait SECONDS"); break;
        }
    }

    /// <summary>
    /// Clicks the active button of that name, then lets the game run.
    /// </summary>
    public static void Tap(string name, float seconds = 1)
    {
        var button = GameObject.Find(name)?.GetComponent<Button>();
        if (button == null) Console.WriteLine($"No active button {name}");
        else button.onClick.Invoke();
        Engine.Run(seconds);
    }

    public static void Escape()
    {
        Input.PressKey(KeyCode.Escape);
        Engine.Run(1);
    }

    /// <summary>
    /// Touches the shape at the spot, moves the finger so the shape's lower-left cell lies over the
    /// board cell, lets go, and lets the game settle; each move takes that many seconds.
    /// </summary>
    public static void Drag(int slot, int column, int row, float seconds = 1)
    {
        var figure = Offered(slot);
        if (figure == null)
        {
            Console.WriteLine($"Spot {slot} is empty");
            return;
        }
        var box = figure.GetComponent<BoxCollider2D>();
        Vector3 position = figure.transform.position, offset = position - figure.transform.parent.position;
        Touch(position + Vector3.Scale(figure.transform.localScale, box.offset), TouchPhase.Began);
        Engine.Frame();
        Touch(new Vector3(column - 4.5f, row - 4.5f - 1.5f, 0) - offset, TouchPhase.Moved);
        Engine.Run(seconds);
        Input.touches = new Touch[0];
        Engine.Run(seconds);
    }

    static void Touch(Vector3 world, TouchPhase phase)
    {
        Input.mousePosition = Camera.main.WorldToScreenPoint(world);
        Input.touches = new[] { new Touch { position = Input.mousePosition, phase = phase } };
    }

    public static Figure Offered(int slot) => UnityEngine.Object.FindObjectsOfType<Figure>()
        .FirstOrDefault(f => f.transform.parent == UnityEngine.Object.FindObjectOfType<Spawner>().spawnSpots[slot]);

    /// <summary>
    /// Board cells as # and ., top row first; null while there is no board.
    /// </summary>
    public static string[] Board()
    {
        var nodes = UnityEngine.Object.FindObjectsOfType<Node>();
        if (nodes.Length == 0) return null;
        var rows = Enumerable.Range(0, 10).Select(_ => new string(' ', 10).ToCharArray()).ToArray();
        foreach (var node in nodes)
            rows[9 - (int)Math.Round(node.transform.position.y + 4.5f)][(int)Math.Round(node.transform.position.x + 4.5f)] = node.isEmpty ? '.' : '#';
        return rows.Select(row => new string(row)).ToArray();
    }

    public static void PrintScreen()
    {
        Console.WriteLine("----------");
        foreach (var go in UnityEngine.Object.FindObjectsOfType<GameObject>())
        {
            if (go.GetComponent<Node>() != null || go.GetComponent<Chip>() != null) continue;
            Text text = go.GetComponent<Text>();
            Image image = go.GetComponent<Image>();
            SpriteRenderer renderer = go.GetComponent<SpriteRenderer>();
            if (text != null) Console.WriteLine($"{go.name}: \"{text.text}\"");
            if (image != null || renderer != null) Console.WriteLine($"{go.name}: [{(image != null ? image.sprite : renderer.sprite)?.name}]");
        }
        Console.WriteLine("Buttons: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<Button>().Select(b => b.gameObject.name)));
        var board = Board();
        if (board != null)
        {
            Console.WriteLine(string.Join(Environment.NewLine, board));
            for (int slot = 0; slot < 3; slot++)
            {
                var figure = Offered(slot);
                var cells = figure == null ? "empty" : string.Join(" ", figure.points.Select(p => $"{p.x},{p.y}"));
                Console.WriteLine($"Spot {slot}: {(figure == null ? "" : figure.gameObject.name + " ")}{cells}");
            }
        }
        var sources = UnityEngine.Object.FindObjectsOfType<AudioSource>();
        Console.WriteLine($"Sounds muted: {sources.Count(s => s.mute)} of {sources.Length}");
    }
}
