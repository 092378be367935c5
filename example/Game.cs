/*
 * Drives the game from a text script: scene builders are registered, the first scene is booted,
 * and Commands turns each input line into key presses, timed runs, contacts, moves, reflection
 * calls on components or printed state. Object names can contain spaces, so Click, Contact and
 * Move find where a name ends by trying word splits against the scene. Format renders any value on
 * one line for show, prefs and click results. Click, key, collide and trigger run one frame after
 * acting, while move only sets a position.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Game
{
    /// <summary>
    /// Only public instance members declared on the exact class, so Show and Format skip what base
    /// classes such as MonoBehaviour add.
    /// </summary>
    const BindingFlags Own = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
    /// <summary>
    /// Invariant culture makes 0.5 parse and floats print with a dot whatever the machine's locale.
    /// </summary>
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    public static void RegisterScenes()
    {
        EngineHost.RegisterScene("Gun_Selection", Scenes.MainMenu);
        EngineHost.RegisterScene("Arena", Scenes.Arena);
        EngineHost.RegisterScene("Highway", Scenes.Highway);
        EngineHost.RegisterScene("FreeRoam", Scenes.FreeRoam);
    }

    public static void Run(TextReader input)
    {
        RegisterScenes();
        // Scenes are registered before Boot, and one frame runs before the first command is read.
        EngineHost.Boot(0);
        EngineHost.RunFrame();
        Commands(input);
    }

    public static void Commands(TextReader input)
    {
        string line;
        while (!EngineHost.QuitRequested && (line = input.ReadLine()) != null)
        {
            line = line.Trim();
            if (line == "" || line.StartsWith("#")) continue;
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string rest = string.Join(" ", w.Skip(1));
            // A failed when guard, such as wait with two numbers or key with an unknown key name,
            // falls to default and is reported as an unknown command.
            switch (w[0])
            {
                case "wait" when w.Length == 2: EngineHost.Run(float.Parse(w[1], Inv)); break;
                case "click": Click(w.Skip(1).ToArray()); break;
                case "key" when Enum.TryParse(rest, true, out KeyCode key): EngineHost.PressKey(key); EngineHost.RunFrame(); break;
                case "collide": case "trigger": Contact(w.Skip(1).ToArray(), w[0] == "trigger"); break;
                // The last three words are x y z and the rest is the name: move Car A 1 2 3 places
                // Car A at (1, 2, 3).
                case "move" when w.Length > 4: Move(string.Join(" ", w.Skip(1).SkipLast(3)), w.TakeLast(3).Select(s => float.Parse(s, Inv)).ToArray()); break;
                case "show": if (EngineHost.FindAny(rest) is GameObject go) Show(go); else Error("no object '" + rest + "'"); break;
                case "prefs":
                    foreach (var p in EngineHost.Prefs.OrderBy(p => p.Key, StringComparer.Ordinal)) Console.WriteLine(p.Key + " = " + Format(p.Value));
                    break;
                default: Error("unknown command: " + line); break;
            }
        }
    }

    static void Error(string message) => Console.WriteLine("error: " + message);

    static string Name(string[] w, int from, int to) => string.Join(" ", w.Skip(from).Take(to - from));

    static void Click(string[] w)
    {
        GameObject found = null;
        string method = null;
        // Longest name first: click Foo Bar Go 2 tries object Foo Bar Go with method 2, then Foo
        // Bar with method Go and argument 2, then Foo with method Bar and argument Go 2.
        // GameObject.Find only sees active objects.
        for (int i = w.Length - 1; i >= 1; i--)
        {
            GameObject go = GameObject.Find(Name(w, 0, i));
            if (!go) continue;
            if (!found) { found = go; method = w[i]; }
            string arg = i + 1 < w.Length ? Name(w, i + 1, w.Length) : null;
            foreach (MonoBehaviour c in go.GetComponentsInChildren<MonoBehaviour>().Where(c => c.gameObject == go))
            {
                // Public methods of that name from outside UnityEngine with at most one parameter,
                // exactly one when an argument was given; fewest parameters first, so a
                // parameterless overload wins when there is no argument.
                MethodInfo m = c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                    .Where(m => m.Name == w[i] && m.DeclaringType.Namespace != "UnityEngine" && m.GetParameters().Length <= 1 && (arg == null || m.GetParameters().Length == 1))
                    .OrderBy(m => m.GetParameters().Length).FirstOrDefault();
                if (m == null) continue;
                object[] args = null;
                if (m.GetParameters().Length == 1)
                {
                    Type t = m.GetParameters()[0].ParameterType;
                    // With no argument a one-parameter method still runs, receiving the type's
                    // default or null from Convert.
                    try { args = new[] { Convert(arg, t) }; }
                    catch (Exception e) { Error("'" + arg + "' is no " + t.Name + " (" + e.Message + ")"); return; }
                }
                try
                {
                    object result = m.Invoke(c, args);
                    if (m.ReturnType != typeof(void)) Console.WriteLine(Format(result));
                }
                catch (TargetInvocationException e) { Console.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " (in " + c.GetType().Name + "." + m.Name + ")"); }
                EngineHost.RunFrame();
                // The first component with a match ends the search; shorter names are not tried.
                return;
            }
        }
        Error(found ? "'" + found.name + "' has no method " + method : "no active object in '" + string.Join(" ", w) + "'");
    }

    static object Convert(string arg, Type t)
    {
        // A missing argument or the word null becomes the default value, e.g. 0 for int;
        // GameObject arguments are looked up by name, enums parsed ignoring case, anything else
        // converted with invariant culture.
        if (arg == null || arg == "null") return t.IsValueType ? Activator.CreateInstance(t) : null;
        if (t == typeof(GameObject)) return EngineHost.FindAny(arg) ?? throw new ArgumentException("no object of that name");
        if (t.IsEnum) return Enum.Parse(t, arg, true);
        return System.Convert.ChangeType(arg, t, Inv);
    }

    static void Contact(string[] w, bool trigger)
    {
        // Acts on the first split where both halves name active objects: collide A B C tries A
        // with B C, then A B with C.
        for (int i = 1; i < w.Length; i++)
            if (GameObject.Find(Name(w, 0, i)) is GameObject a && a && GameObject.Find(Name(w, i, w.Length)) is GameObject b && b)
            {
                EngineHost.Contact(a, b, trigger);
                EngineHost.RunFrame();
                return;
            }
        Error("no two active objects in '" + string.Join(" ", w) + "'");
    }

    static void Move(string name, float[] p)
    {
        if (EngineHost.FindAny(name) is GameObject go) go.transform.position = new Vector3(p[0], p[1], p[2]);
        else Error("no object '" + name + "'");
    }

    static void Show(GameObject go)
    {
        Transform t = go.transform;
        // (parent off) marks an object switched on itself but hidden by an inactive ancestor;
        // scale is printed only when not (1, 1, 1).
        Console.WriteLine(go.name + ": active=" + go.activeSelf + (go.activeSelf && !go.activeInHierarchy ? " (parent off)" : "") + " tag=" + go.tag
            + " pos=" + t.position + " rot=" + t.eulerAngles + (t.localScale != Vector3.one ? " scale=" + t.localScale : ""));
        if (t.childCount > 0)
            Console.WriteLine("  children: " + string.Join(", ", t.Cast<Transform>().Select(c => c.name + (c.gameObject.activeSelf ? "" : " (off)"))));
        foreach (Component c in go.GetComponentsInChildren<Component>().Where(c => c.gameObject == go && !(c is Transform)))
        {
            Type type = c.GetType();
            // Indexed properties are left out because reading them needs index arguments.
            var state = type.GetFields(Own).Select(f => f.Name + "=" + Format(f.GetValue(c), 0))
                .Concat(type.GetProperties(Own).Where(p => p.GetIndexParameters().Length == 0).Select(p => p.Name + "=" + Format(p.GetValue(c), 0)));
            Console.WriteLine("  " + type.Name + (c is Behaviour b && !b.enabled ? " (disabled)" : "") + ": " + string.Join(" ", state));
        }
    }

    /// <summary>
    /// Case order matters: string and IDictionary are also IEnumerable, so they must match first.
    /// Floats keep up to four decimals (1/3 prints 0.3333), sequences show eight items then the
    /// total (a 15 item list ends with ", ... 15"), and plain class objects expand their fields
    /// only while depth is below 2.
    /// </summary>
    static string Format(object v, int depth = 0) => v switch
    {
        null => "null",
        Object o => o ? o.name : "null",
        string s => "\"" + s + "\"",
        float f => f.ToString("0.####", Inv),
        IDictionary d => "{" + string.Join(", ", d.Keys.Cast<object>().Select(k => k + "=" + Format(d[k], depth + 1))) + "}",
        IEnumerable e => "[" + string.Join(", ", e.Cast<object>().Take(8).Select(x => Format(x, depth + 1))) + (e.Cast<object>().Count() > 8 ? ", ... " + e.Cast<object>().Count() : "") + "]",
        _ when v.GetType().IsClass && depth < 2 => "{" + string.Join(" ", v.GetType().GetFields(Own).Select(f => f.Name + "=" + Format(f.GetValue(v), depth + 1))) + "}",
        _ => System.Convert.ToString(v, Inv)
    };
}
