// The start: does the engine's part for the game. It registers the two scenes that Scenes builds,
// loads the main menu, and then takes what a player does as typed commands, one a line, until the
// input ends or the game quits. The commands are listed in the README.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        EngineHost.Load("MainMenu");
        EngineHost.Frame(0.02f);
        string line;
        while (!EngineHost.quit && (line = Console.ReadLine()) != null)
            Do(line);
    }

    /// <summary>Carries out one command; a wrong one prints one line saying so.</summary>
    public static void Do(string line)
    {
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        try
        {
            switch (w[0])
            {
                case "click": Click(Obj(w[1]), w[2], w.Length > 3 ? w[3] : null); break;
                case "slide": Obj(w[1]).GetComponent<Slider>().value = float.Parse(w[2], CultureInfo.InvariantCulture); break;
                case "key": EngineHost.KeyUp(Enum.Parse<KeyCode>(w[1])); break;
                case "touch": EngineHost.Touch(Obj(w[1]), Obj(w[2])); break;
                case "hit": EngineHost.Collide(Obj(w[1]), Obj(w[2]), true); break;
                case "part": EngineHost.Collide(Obj(w[1]), Obj(w[2]), false); break;
                case "wait": EngineHost.Run(float.Parse(w[1], CultureInfo.InvariantCulture)); break;
                case "get": Console.WriteLine(w[1] + "." + w[2] + " = " + Get(Obj(w[1]), w[2])); break;
                case "show": Show(); break;
                default: Console.WriteLine("unknown command: " + w[0]); break;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(line + ": " + (e is IndexOutOfRangeException ? "too few words" : (e.InnerException ?? e).Message));
        }
    }

    static GameObject Obj(string name)
    {
        return EngineHost.Find(name) ?? throw new ArgumentException("no object named " + name + " in this scene");
    }

    static object[] Targets(GameObject go) { return go.GetComponents<Component>().Prepend<object>(go).ToArray(); }

    /// <summary>A button's OnClick: the public method of the object or of one of its components.</summary>
    static void Click(GameObject go, string method, string arg)
    {
        var button = go.GetComponent<Button>();
        if (button != null && !button.interactable)
        {
            Console.WriteLine(go.name + "'s button is off");
            return;
        }
        foreach (var target in Targets(go))
        {
            var m = target.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
            if (m == null) continue;
            m.Invoke(target, arg == null ? null : new[] { Convert.ChangeType(arg, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) });
            return;
        }
        throw new ArgumentException(go.name + " has no method " + method);
    }

    /// <summary>A public field or property of the object or its components, as the inspector shows it.</summary>
    static object Get(GameObject go, string member)
    {
        foreach (var target in Targets(go))
        {
            var field = target.GetType().GetField(member);
            if (field != null) return field.GetValue(target);
            var property = target.GetType().GetProperty(member);
            if (property != null) return property.GetValue(target);
        }
        throw new ArgumentException(go.name + " has no member " + member);
    }

    static void Show()
    {
        Console.WriteLine("scene " + EngineHost.scene.name);
        foreach (var root in EngineHost.scene.GetRootGameObjects()) Tree(root.transform, "  ");
        Console.WriteLine("prefs:");
        if (File.Exists(PlayerPrefs.FileName))
            foreach (var pref in File.ReadAllLines(PlayerPrefs.FileName)) Console.WriteLine("  " + pref);
    }

    static void Tree(Transform t, string indent)
    {
        if (!t.gameObject.activeSelf) return;
        var text = t.GetComponent<Text>();
        Console.WriteLine(indent + t.name + (text != null ? ": " + text.text.Replace("\n", " ").Replace("\t", "") : ""));
        for (int i = 0; i < t.childCount; i++) Tree(t.GetChild(i), indent + "  ");
    }
}
