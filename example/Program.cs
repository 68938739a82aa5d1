// The start: does the host's part of a device running the game. It registers the scenes, loads
// scene 0 as a device does at launch, and runs frames (1/60 s each) on the commands it reads from
// standard input, one a line. It holds no game logic.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    static void Main()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Host.Reset(Environment.TickCount);
        Scenes.Register();
        bool launched = false;
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            Console.WriteLine("> " + line.Trim());
            if (words[0] == "pref" && words.Length == 3)
            {
                // What the device had saved before this run; the game reads it at launch.
                PlayerPrefs.SetInt(words[1], int.Parse(words[2]));
                continue;
            }
            if (!launched)
            {
                Host.Load(0);
                launched = true;
            }
            try { Run(words); }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) { Console.WriteLine("? " + e.Message); }
        }
    }

    static void Run(string[] words)
    {
        switch (words[0])
        {
            case "wait": Host.Run(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
            case "key": Host.PressKey(Enum.Parse<KeyCode>(words[1])); Host.Frame(); break;
            case "touch": Host.Touch(); Host.Frame(); break;
            case "send":
                Find(words[1])?.SendMessage(words[2], words.Length > 3 ? int.Parse(words[3]) : null);
                break;
            case "trigger": Contact(words, Host.Trigger); break;
            case "collide": Contact(words, Host.Collide); break;
            case "show": Show(words[1]); break;
            case "prefs":
                foreach (var pref in Host.Prefs) Console.WriteLine(pref.Key + " = " + pref.Value);
                break;
            case "scene":
                Scene scene = SceneManager.GetActiveScene();
                Console.WriteLine($"scene {scene.buildIndex} {scene.name}, game time {Time.time:F2} s"
                    + (Camera.main != null ? ", camera at " + Camera.main.transform.position : ""));
                break;
            default: Console.WriteLine("? unknown command: " + words[0]); break;
        }
    }

    static GameObject Find(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go == null) Console.WriteLine("? no active object named " + name);
        return go;
    }

    static void Contact(string[] words, Func<GameObject, string, bool> deliver)
    {
        GameObject target = Find(words[1]);
        if (target != null && !deliver(target, words[2])) Console.WriteLine("? no active object tagged " + words[2]);
    }

    static void Show(string name)
    {
        if (name == "gui")
        {
            foreach (string label in Host.GuiLabels) Console.WriteLine(label);
            return;
        }
        GameObject go = Find(name);
        if (go == null) return;
        // An object with no text shows where it is, and what its sprite or image shows.
        var sprite = go.GetComponent<SpriteRenderer>();
        var image = go.GetComponent<Image>();
        string text = go.GetComponent<Text>()?.text ?? go.GetComponent<TextMesh>()?.text
            ?? "at " + (go.transform is RectTransform rt ? (Vector3)rt.anchoredPosition : go.transform.position)
            + (sprite != null ? $", sprite {sprite.sprite?.name}, colour {sprite.color}" : "")
            + (image != null ? $", sprite {image.sprite?.name}, fill {image.fillAmount:F2}" : "");
        Console.WriteLine(name + ": " + text);
    }
}
