/*
 * Sets up one game session per test on a free loopback port, optionally with a Server there that
 * queues each message it receives into Received. It then registers the scenes against that address
 * and loads the first one. The static helpers find objects by name in Engine.Objects, and Until
 * advances game time by real elapsed time. Engine, Time and SceneManager are static, so tests run
 * one at a time.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using GameServer;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The game as the start joins it, against the server stand-in on a free loopback port.</summary>
sealed class Game : IDisposable
{
    public readonly ConcurrentQueue<string> Received = new ConcurrentQueue<string>();
    public readonly string Address;
    readonly Server server;

    /// <param name="serve">false: nothing answers at the game's address.</param>
    public Game(string scene = "FollowPath", bool serve = true, double betting = 30, double flight = 30, double rest = 1, string users = "users.json")
    {
        // Binding to port 0 lets the OS choose a free port; the listener is then stopped so the
        // Server can bind it.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        if (serve) server = new Server(port, System.IO.Path.Combine(AppContext.BaseDirectory, users), Received.Enqueue, betting, flight, flight * 1.5, rest);
        Time.timeScale = 1f;
        Address = $"http://localhost:{port}/";
        Scenes.Register(Address);
        SceneManager.LoadScene(scene);
        // LoadScene only records the name, and the switch happens at the end of a frame, so the
        // second step is the first one the new scene runs.
        Engine.Step(0);
        Engine.Step(0);
    }

    public static T Get<T>(string name) where T : Component => Engine.Objects.First(o => o.name == name).GetComponent<T>();
    public static string TextOf(string name) => Get<Text>(name).text;
    public static Vector3 PositionOf(string name) => Engine.Objects.First(o => o.name == name).transform.position;
    public static void Click(string name) => Get<Button>(name).Click();

    /// <summary>Runs frames in real time until done, or fails.</summary>
    public static void Until(Func<bool> done, double seconds = 20)
    {
        var clock = Stopwatch.StartNew();
        double last = 0;
        while (!done())
        {
            Assert.True(clock.Elapsed.TotalSeconds < seconds, "timed out");
            Thread.Sleep(10);
            double now = clock.Elapsed.TotalSeconds;
            Engine.Step((float)(now - last));
            last = now;
        }
    }

    public void Dispose() => server?.Dispose();
}
