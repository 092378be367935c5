using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the example as a player does: a fresh engine for each start, typed commands, and
/// everything the program prints.
/// </summary>
public abstract class Play
{
    /// <summary>
    /// Starts the game (scene 0) with these PlayerPrefs, runs the commands and returns what it
    /// printed. Like a new process, the game's static state starts empty.
    /// </summary>
    protected static string Start(string commands, params (string key, object value)[] prefs)
    {
        EngineHost.Reset();
        foreach (FieldInfo f in typeof(IAPManager).Assembly.GetTypes().SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
            if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
        foreach (var (key, value) in prefs) EngineHost.Prefs[key] = value;
        return Run(() => Game.Run(new StringReader(commands)));
    }

    /// <summary>Quits and starts again with the PlayerPrefs saved so far.</summary>
    protected static string Restart(string commands)
    {
        var saved = new List<(string, object)>();
        foreach (var p in EngineHost.Prefs) saved.Add((p.Key, p.Value));
        return Start(commands, saved.ToArray());
    }

    /// <summary>Goes on in the running game.</summary>
    protected static string Then(string commands) => Run(() => Game.Commands(new StringReader(commands)));

    static string Run(Action run)
    {
        var output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try { run(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    protected static int Pref(string key) => PlayerPrefs.GetInt(key);
    protected static GameObject Find(string name) => EngineHost.FindAny(name);
    protected static bool Active(string name) => Find(name).activeSelf;
    protected static T Get<T>(string name) => Find(name).GetComponent<T>();
    protected static string Text(string name) => Get<UnityEngine.UI.Text>(name).text;
}
