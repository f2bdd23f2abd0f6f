// The start: registers the scenes, loads the main menu (scene 0) and runs the host
// commands read from standard input, one a line, until quit, Exit or the end of input.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Set by Application.quitting, so a command that calls Application.Quit ends the read loop
    /// once that command returns.
    /// </summary>
    static bool quit;

    public static void Main()
    {
        // Makes the invariant culture the default for every thread, so formatting and parsing that
        // depend on culture do not change with the machine's locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        Application.quitting += () => quit = true;
        SceneManager.LoadScene(0);
        // One frame of 0.02 s, so the menu's behaviours get Awake, OnEnable and Start before the
        // first command.
        Engine.Run(Engine.step);
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            try
            {
                if (!Host(line)) break;
            }
            catch (Exception e)
            {
                // A failing command prints its message, and the loop reads the next line. Examples
                // are a missing word, a number that won't parse or an unknown object.
                Console.WriteLine(e.Message);
            }
        }
    }

    /// <summary>Runs one host command: call, wait, move, show or quit. False for quit.</summary>
    public static bool Host(string line)
    {
        // Dropping empty entries makes extra spaces harmless. A blank line yields no words and so
        // reaches case null.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "call":
                GameObject target = GameObject.Find(words[1]) ?? throw new ArgumentException("no active object " + words[1]);
                // Only a fourth word is passed. It goes as a double when it parses (GetHit 50
                // sends 50.0), otherwise as the word itself, and as null when there is no fourth
                // word.
                target.SendMessage(words[2], words.Length < 4 ? null : double.TryParse(words[3], NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : words[3]);
                break;
            case "wait":
                // Engine.Run rounds the seconds to 0.02 s frames, so wait 1.5 runs 75 frames.
                Engine.Run(Number(words[1]));
                break;
            case "move":
                // Any, unlike GameObject.Find, also reaches inactive objects.
                Any(words[1]).transform.position = new Vector3(Number(words[2]), Number(words[3]), Number(words[4]));
                break;
            case "show":
                GameObject g = Any(words[1]);
                Console.WriteLine(g.name + " active=" + g.activeInHierarchy + " position=" + g.transform.position);
                // Lists each component's public instance fields by reflection, with each value
                // formatted by Show.
                foreach (Component c in g.components)
                    Console.WriteLine("  " + c.GetType().Name + ": " + string.Join(", ", c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Select(f => f.Name + "=" + Show(f.GetValue(c)))));
                break;
            case "quit":
                return false;
            case null:
                break;
            default:
                Console.WriteLine("unknown command " + words[0]);
                break;
        }
        return true;
    }

    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// <summary>The named object of the scene, active or not.</summary>
    static GameObject Any(string name)
    {
        // Searches the engine's object list directly. When names repeat, the first match wins.
        return Engine.objects.FirstOrDefault(g => g.name == name) ?? throw new ArgumentException("no object " + name);
    }

    static string Show(object v)
    {
        switch (v)
        {
            case null: return "null";
            // Text is tested before UnityEngine.Object so that its text, not its name, is printed.
            case Text t: return t.text;
            case UnityEngine.Object o: return o.name;
            // Strings are matched before IEnumerable, which string implements, so "abc" is not
            // printed as [a, b, c].
            case string s: return s;
            case IEnumerable e: return "[" + string.Join(", ", e.Cast<object>().Select(Show)) + "]";
            default: return Convert.ToString(v, CultureInfo.InvariantCulture);
        }
    }
}
