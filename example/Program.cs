// The start: does the engine's part for the game's scripts. It registers the scenes, loads the
// intro, runs frames in real time and takes the user's input from standard input, one command a
// line: click NAME, type NAME TEXT, key space, wait SECONDS, show. The end of input ends it.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Runs the scene scripts in real time, driven by commands read from standard input. Main registers
/// the scenes and queues the intro. A background thread then feeds input lines into a blocking
/// collection. About every 15 ms the main loop advances the engine by the real seconds elapsed. It
/// takes at most one command per frame, and only once the previous command's wait has passed. Run
/// carries out a command and returns its wait, and Show prints each object's visible state.
/// </summary>
static class Program
{
    /// <summary>The argument is the game server's address, by default http://localhost:4000/.</summary>
    static void Main(string[] args)
    {
        Scenes.Register(args.Length > 0 ? args[0] : "http://localhost:4000/");
        SceneManager.LoadScene("Intro");
        var commands = new BlockingCollection<string>();
        new Thread(() =>
        {
            // At end of input, CompleteAdding lets IsCompleted turn true once the queue has been
            // drained.
            for (string line; (line = Console.ReadLine()) != null;) commands.Add(line);
            commands.CompleteAdding();
        }) { IsBackground = true }.Start();
        var clock = Stopwatch.StartNew();
        double last = 0, busyUntil = 0;
        // A pending wait outlives the input: with "wait 2" taken at 5.0 s as the last line, frames
        // keep stepping until 7.0 s.
        while (!commands.IsCompleted || clock.Elapsed.TotalSeconds < busyUntil)
        {
            Thread.Sleep(15);
            double now = clock.Elapsed.TotalSeconds;
            // The step gets the measured gap since the last frame, not a fixed 15 ms, so sleep
            // jitter reaches the engine.
            Engine.Step((float)(now - last));
            last = now;
            if (now >= busyUntil && commands.TryTake(out string command))
            {
                // Splitting into at most three words keeps the spaces in type's TEXT. The command
                // runs under Engine.Lock, which Input.Press and SceneManager.LoadScene also take.
                lock (Engine.Lock) busyUntil = now + Run(command.Trim().Split(' ', 3));
            }
        }
    }

    /// <summary>Runs one command; answers how many seconds to wait before the next.</summary>
    static double Run(string[] words)
    {
        GameObject target = words.Length > 1 ? GameObject.Find(words[1]) : null;
        switch (words[0])
        {
            // If the name is not found or lacks the component, the guard fails and the command
            // falls to the usage line.
            case "click" when target?.GetComponent<Button>() != null:
                target.GetComponent<Button>().Click();
                break;
            case "type" when target?.GetComponent<InputField>() != null:
                target.GetComponent<InputField>().text = words.Length > 2 ? words[2] : "";
                break;
            case "key" when words.Length > 1 && words[1] == "space":
                Input.Press(KeyCode.Space);
                break;
            case "wait" when words.Length > 1:
                // Parsing uses the invariant culture, so "0.5" reads the same under any locale.
                return double.Parse(words[1], CultureInfo.InvariantCulture);
            case "show":
                Show();
                break;
            // A blank line trims to one empty word and is ignored.
            case "":
                break;
            default:
                Console.WriteLine("? " + string.Join(' ', words) + " (click NAME, type NAME TEXT, key space, wait SECONDS, show; NAME of an active object)");
                break;
        }
        return 0;
    }

    static void Show()
    {
        foreach (GameObject go in Engine.Objects)
        {
            string line = $"{go.name}: {(go.activeInHierarchy ? "active" : "inactive")} at {go.transform.position}";
            if (go.GetComponent<Text>() is Text text) line += $", text \"{text.text}\" {text.color}";
            if (go.GetComponent<Image>() is Image image) line += $", image {image.color}";
            if (go.GetComponent<Button>() is Button button) line += button.interactable ? ", interactable" : ", not interactable";
            if (go.GetComponent<InputField>() is InputField field) line += $", input \"{field.text}\"";
            if (go.GetComponent<Renderer>() is Renderer renderer) line += renderer.enabled ? ", shown" : ", hidden";
            if (go.GetComponent<SpriteRenderer>()?.sprite is Sprite sprite) line += ", sprite " + sprite.name;
            if (go.GetComponent<LineRenderer>() is LineRenderer lineRenderer)
            {
                // Only the first two points and the start width are printed.
                line += $", line {lineRenderer.GetPosition(0)} to {lineRenderer.GetPosition(1)} width {lineRenderer.startWidth:F2}";
            }
            if (go.GetComponent<Animator>() is Animator animator) line += animator.enabled ? ", animator on" : ", animator off";
            Console.WriteLine(line);
        }
    }
}
