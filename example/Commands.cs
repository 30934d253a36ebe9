/*
 * The player's fingers and eyes on the running game: the typed commands of the example host.
 * tap Type[#N].Method [args]  calls a public method of the first (or N-th) active component of
 *                             that type, as a button's onClick would, then runs one frame
 * wait seconds                runs the game loop for that much time
 * show [Type[#N]]             prints every active Text and TextMesh (under that component)
 * touch x y / drag x y / release   the finger down, moved, up (screen pixels), one frame each
 * key Name                    a key press (KeyCode name), one frame
 * quit                        leaves the game
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Commands
{
    private static Vector2 finger;

    /// <summary>
    /// Runs one command line; false when the player quits.
    /// </summary>
    public static bool Execute(string line, TextWriter output)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return true;
        }
        try
        {
            return Run(words, output);
        }
        catch (Exception e)
        {
            output.WriteLine("Error: " + (e is TargetInvocationException ? e.InnerException : e).Message);
            return true;
        }
    }

    private static bool Run(string[] words, TextWriter output)
    {
        switch (words[0])
        {
            case "tap":
                Tap(words[1], words.Skip(2).ToArray());
                Host.Step();
                break;
            case "wait":
                Host.Run(ParseFloat(words[1]));
                break;
            case "show":
                Show(words.Length > 1 ? Find(words[1]).gameObject : null, output);
                break;
            case "touch":
            case "drag":
                finger = new Vector2(ParseFloat(words[1]), ParseFloat(words[2]));
                Input.SetMouse(finger, true);
                Host.Step();
                break;
            case "release":
                Input.SetMouse(finger, false);
                Host.Step();
                break;
            case "key":
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                Host.Step();
                break;
            case "quit":
                return false;
            default:
                output.WriteLine("Unknown command: " + words[0]);
                break;
        }
        return !Application.QuitRequested;
    }

    /// <summary>
    /// Calls Type[#N].Method with the arguments parsed to its parameter types.
    /// </summary>
    public static object Tap(string target, params string[] args)
    {
        int dot = target.LastIndexOf('.');
        Component component = Find(target.Substring(0, dot));
        string methodName = target.Substring(dot + 1);
        MethodInfo method = component.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .First(m => m.Name == methodName && m.GetParameters().Count(p => p.ParameterType != typeof(PointerEventData)) == args.Length);
        int next = 0;
        object[] values = method.GetParameters().Select(p => p.ParameterType == typeof(PointerEventData)
            ? new PointerEventData() { position = Input.mousePosition }
            : Parse(args[next++], p.ParameterType)).ToArray();
        return method.Invoke(component, values);
    }

    /// <summary>
    /// The first, or with "#N" the N-th, active component of the named type.
    /// </summary>
    public static Component Find(string name)
    {
        string[] parts = name.Split('#');
        Type type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
            .First(t => typeof(Component).IsAssignableFrom(t) && (t.Name == parts[0] || t.FullName == parts[0]));
        Component[] found = UnityEngine.Object.FindObjectsOfType(type).Cast<Component>()
            .Where(c => c.gameObject.activeInHierarchy).ToArray();
        return found[parts.Length > 1 ? int.Parse(parts[1]) : 0];
    }

    public static void Show(GameObject root, TextWriter output)
    {
        foreach (Component c in UnityEngine.Object.FindObjectsOfType<Component>())
        {
            string text = c is Text ? ((Text)c).text : c is TextMesh ? ((TextMesh)c).text : null;
            if (text != null && c.gameObject.activeInHierarchy && (root == null || IsUnder(c.transform, root.transform)))
            {
                output.WriteLine(c.gameObject.name + ": " + text.Replace("\n", " | "));
            }
        }
    }

    private static bool IsUnder(Transform t, Transform root)
    {
        for (; t != null; t = t.parent)
        {
            if (t == root)
            {
                return true;
            }
        }
        return false;
    }

    private static object Parse(string value, Type type)
    {
        if (type.IsEnum)
        {
            return Enum.Parse(type, value, true);
        }
        return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }

    private static float ParseFloat(string value)
    {
        return float.Parse(value, CultureInfo.InvariantCulture);
    }
}
