// Starts the game and types the player's input: one command a line from standard input, until its
// end or Application.Quit. Each command but wait is followed by one frame.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Engine.Start(0);
        string line;
        // The loop ends at the end of input, or before reading another line once a command has
        // made Application.Quit set Engine.HasQuit.
        while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
        {
            Do(line);
        }
    }

    public static void Do(string line)
    {
        // Empty entries are dropped, so runs of spaces count as one, and a blank line returns
        // without running a frame.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        // Only a wait with exactly one number, parsed in the invariant culture, advances time, by
        // Math.Round(seconds × 60) frames: "wait 0.1" runs 6 frames and "wait 0.001" none. Any
        // other wait line falls through to unknown command.
        if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            Engine.Run(seconds);
            return;
        }
        if (words[0] == "show")
        {
            foreach (var name in words.Skip(1))
            {
                Show(name);
            }
        }
        else if (words[0] == "key" && words.Length == 2 && Enum.TryParse(words[1], out KeyCode key))
        {
            Engine.Press(key);
        }
        else if (words[0] == "click" && (words.Length == 3 || words.Length == 4 && int.TryParse(words[3], out _)))
        {
            Target(words[1])?.SendMessage(words[2], words.Length == 4 ? int.Parse(words[3]) : null);
        }
        else if (new[] { "enter", "stay", "exit" }.Contains(words[0]) && words.Length == 2)
        {
            var player = GameObject.Find("NinjaPlayer");
            // "enter" becomes OnTriggerEnter2D and "exit" OnTriggerExit2D; the argument is the
            // player's Collider2D, or null when no active NinjaPlayer exists.
            string message = "OnTrigger" + char.ToUpper(words[0][0]) + words[0].Substring(1) + "2D";
            Target(words[1])?.SendMessage(message, player?.GetComponent<Collider2D>());
        }
        else
        {
            Console.WriteLine("unknown command: " + line);
            return;
        }
        // Every handled command but wait ends with exactly one frame, since 1/60 × 60 rounds to 1.
        Engine.Run(1 / 60f);
    }

    static GameObject Target(string name)
    {
        // GameObject.Find matches only active objects, so an inactive target is reported as
        // missing and its message is skipped.
        var target = GameObject.Find(name);
        if (target == null)
        {
            Console.WriteLine("no active object named " + name);
        }
        return target;
    }

    static void Show(string name)
    {
        // Unlike Target, this searches all live objects, inactive ones included, and prints one
        // line for each object that has the name.
        var found = Engine.Objects.Where(o => o.name == name).ToList();
        if (found.Count == 0)
        {
            Console.WriteLine("no object named " + name);
        }
        foreach (var o in found)
        {
            var at = o.transform.position;
            string line = o.name + (o.activeSelf ? " active" : " inactive") + " x=" + Number(at.x) + " y=" + Number(at.y) + " scale=" + Number(o.transform.localScale.x);
            if (o.GetComponent<Text>() is Text text)
            {
                line += " text=\"" + text.text + "\"";
            }
            if (o.GetComponent<TextMesh>() is TextMesh mesh)
            {
                line += " text=\"" + mesh.text + "\"";
            }
            if (o.GetComponent<Image>() is Image image)
            {
                line += " alpha=" + Number(image.color.a);
            }
            if (o.GetComponent<Animation>() is Animation animation)
            {
                line += " anim=" + animation.playing;
            }
            if (o.GetComponent<AudioSource>() is AudioSource source)
            {
                line += " clip=" + source.clip?.name + (source.isPlaying ? " playing" : " stopped") + (source.mute ? " muted" : "");
            }
            if (o.GetComponent<MeshRenderer>() is MeshRenderer renderer)
            {
                line += " texture=" + renderer.materials[0].mainTexture?.name;
            }
            Console.WriteLine(line);
        }
    }

    /// <summary>
    /// Up to two decimals, with trailing zeros dropped and a dot separator: 2 gives "2", 0.5 gives
    /// "0.5" and 0.333 gives "0.33".
    /// </summary>
    static string Number(float value)
    {
        return value.ToString("0.##", CultureInfo.InvariantCulture);
    }
}
