using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The stand-in engine is one world, as Unity's is.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example's game on a save of the test's own, and runs typed commands in it.
/// </summary>
public abstract class GameTest : IDisposable
{
    private readonly StringWriter output = new StringWriter();
    private readonly TextWriter console = Console.Out;
    protected Host host;

    protected GameTest()
    {
        PlayerPrefs.path = Path.GetTempFileName();
        Console.SetOut(output);
    }

    /// <summary>
    /// A new run of the game, with these prefs saved before it starts.
    /// </summary>
    protected void Start(params string[] prefs)
    {
        File.WriteAllLines(PlayerPrefs.path, prefs);
        typeof(UIManagerScript).GetField("inMenuMoreThanOnce", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        host = new Host();
    }

    protected void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            host.Execute(command);
        }
    }

    protected static GameObject Named(string name) => Host.Named(name);

    protected static T Get<T>(string name) => Host.Named(name).GetComponent<T>();

    protected static bool Active(string name) => Host.Named(name).activeInHierarchy;

    protected static bool Hidden(string name) => Get<Animator>(name).bools.GetValueOrDefault("isHidden");

    protected static string TextOf(string name) => Get<UnityEngine.UI.Text>(name).text;

    protected static bool Clickable(string name) => Active(name) && Get<UnityEngine.UI.Button>(name).interactable;

    protected static int Coins => Get<CoinManagerScript>("Canvas").coinScore;

    protected static string[] Children(string name) => Named(name).transform.Cast<Transform>().Select(t => t.gameObject.name).ToArray();

    protected string Output => output.ToString();

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(PlayerPrefs.path);
    }
}
