// Stands in for the engine's player (it cannot be had here): loads the scenes, runs the frames and
// turns typed commands into taps, typing and button clicks; after each command it runs a frame and
// prints the texts and pictures on screen.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    public static void Main()
    {
        Run(Console.In, Console.Out);
    }

    // Commands, one a line: click OBJECT METHOD, type OBJECT TEXT, touch X Y, release, wait SECONDS.
    public static void Run(TextReader input, TextWriter output)
    {
        SceneManager.builders[0] = Scenes.Menu;
        SceneManager.builders[1] = Scenes.Match;
        SceneManager.LoadScene(0);
        // One frame loads the scene, the next starts its scripts.
        Wait(2 / 60f);
        Show(output);
        string line;
        while ((line = input.ReadLine()) != null)
        {
            output.WriteLine("> " + line);
            string[] words = line.Trim().Split(' ', 3);
            string problem;
            try
            {
                problem = Do(words);
            }
            catch (FormatException)
            {
                problem = "not a number";
            }
            if (problem != null)
            {
                output.WriteLine(problem);
            }
            // As the engine draws the next frame: a touch then a release is a tap.
            Wait(1 / 60f);
            Show(output);
        }
    }

    static string Do(string[] words)
    {
        switch (words[0])
        {
            case "click" when words.Length == 3:
                return Click(words[1], words[2]);
            case "type" when words.Length == 3:
                GameObject g = GameObject.Find(words[1]);
                InputField field = g == null ? null : g.GetComponent<InputField>();
                if (field == null)
                {
                    return "no active input field " + words[1];
                }
                field.text = words[2];
                return null;
            case "touch" when words.Length == 3:
                Input.Touch(Number(words[1]), Number(words[2]));
                return null;
            case "release":
                Input.Release();
                return null;
            case "wait" when words.Length == 2:
                Wait(Number(words[1]));
                return null;
        }
        return "unknown command";
    }

    static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    static void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds * 60); i++)
        {
            Engine.RunFrame(1 / 60f);
        }
    }

    // As a button does: calls the method on each script of the object that has it.
    static string Click(string name, string method)
    {
        GameObject g = GameObject.Find(name);
        if (g == null)
        {
            return "no active object " + name;
        }
        bool found = false;
        foreach (Type type in typeof(GameMenu).Assembly.GetTypes())
        {
            MethodInfo m = type.IsSubclassOf(typeof(MonoBehaviour)) ? type.GetMethod(method, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) : null;
            object script = m == null ? null : typeof(GameObject).GetMethod("GetComponent").MakeGenericMethod(type).Invoke(g, null);
            if (script != null)
            {
                found = true;
                try
                {
                    m.Invoke(script, null);
                }
                catch (TargetInvocationException e)
                {
                    Console.Error.WriteLine(type.Name + "." + method + ": " + e.InnerException);
                }
            }
        }
        return found ? null : "no public method " + method + " on " + name;
    }

    static void Show(TextWriter output)
    {
        foreach (Transform root in Engine.roots.ToArray())
        {
            Show(output, root, "");
        }
    }

    // Each enabled Text on an active object that has text, as path: text, and each enabled Image,
    // as path: [sprite].
    static void Show(TextWriter output, Transform t, string path)
    {
        if (!t || !t.gameObject.activeInHierarchy)
        {
            return;
        }
        path += t.name;
        Text text = t.GetComponent<Text>();
        if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
        {
            output.WriteLine(path + ": " + text.text.Replace("\n", " "));
        }
        Image image = t.GetComponent<Image>();
        if (image != null && image.enabled)
        {
            output.WriteLine(path + ": [" + (image.sprite ? image.sprite.name : "") + "]");
        }
        foreach (Transform child in t)
        {
            Show(output, child, path + "/");
        }
    }
}
