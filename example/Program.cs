/*
 * Loads PlayerPrefs.txt into EngineHost.Prefs, runs the script from standard input, then saves
 * every pref back sorted by key.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
    const string PrefsFile = "PlayerPrefs.txt";

    public static void Main()
    {
        if (File.Exists(PrefsFile))
            foreach (string[] p in File.ReadAllLines(PrefsFile).Select(l => l.Split(' ', 3)).Where(p => p.Length == 3))
                EngineHost.Prefs[p[0]] = p[1] == "int" ? int.Parse(p[2]) : p[2];
        Game.Run(Console.In);
        File.WriteAllLines(PrefsFile, EngineHost.Prefs.OrderBy(p => p.Key, StringComparer.Ordinal)
            .Select(p => p.Key + (p.Value is int ? " int " : " string ") + p.Value));
    }
}
