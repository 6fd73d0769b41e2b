// The start: plays the engine's part for the game on the stand-in engine. Each input line is one frame's held keys by
// KeyCode name (e.g. "W Return"), held for N frames when the line ends with "*N" (e.g. "D *30"); "wait N" lets N frames
// pass without keys and an empty line one frame; "click LABEL" clicks the GUI control drawn with that text in that frame
// ("click" alone: an empty text field). Prints the
// game's Debug.Log lines, the text it puts on screen and the selected menu item; ends when the game quits or the input ends.
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static int Main(string[] args)
    {
        Engine.Log = line => Console.WriteLine("[log] " + line);
        Engine.SceneLoader = Scenes.Build;
        Scenes.Start();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length > 0 && words[0] == "click") { Engine.Click(string.Join(" ", words[1..])); words = new string[0]; }
            int frames = 1;
            bool hold = words.Length > 1 && words[^1].StartsWith("*") && int.TryParse(words[^1].Substring(1), out frames);
            if (hold) words = words[..^1];
            else if (words.Length == 2 && words[0] == "wait" && int.TryParse(words[1], out frames)) words = new string[0];
            var keys = new List<KeyCode>();
            foreach (var w in words)
                if (Enum.TryParse(w, true, out KeyCode k)) keys.Add(k); else Console.WriteLine("[host] unknown key " + w);
            for (int i = 0; i < frames && !Engine.QuitRequested; i++)
            {
                Engine.SetKeys(i == 0 || hold ? keys.ToArray() : new KeyCode[0]);
                Engine.Frame();
                ShowTexts(false);
            }
        }
        bool quit = Engine.QuitRequested;
        Engine.SetKeys();
        Engine.Quit();
        ShowTexts(true);
        Console.WriteLine(quit ? "[host] the game quit" : "[host] input ended");
        return 0;
    }

    static readonly Dictionary<Text, string> shown = new Dictionary<Text, string>();
    static readonly Dictionary<Text, (string text, int frames, string name)> pending = new Dictionary<Text, (string, int, string)>();

    /// <summary>Prints each on-screen text once it has changed: text being typed out letter by letter is printed once
    /// whole, that is when it stops growing for half a second, changes otherwise or leaves the screen.</summary>
    static GameObject selected;

    static void ShowTexts(bool flush)
    {
        var es = UnityEngine.EventSystems.EventSystem.current;
        if (es && es.currentSelectedGameObject != selected && (selected = es.currentSelectedGameObject))
            Console.WriteLine("[selected] " + selected.name);
        foreach (var t in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            if (!t.isActiveAndEnabled) continue;
            bool typing = pending.TryGetValue(t, out var p);
            if (typing && t.text == p.text) pending[t] = (p.text, p.frames + 1, t.name);
            else if (typing && t.text.StartsWith(p.text)) pending[t] = (t.text, 0, t.name);
            else if (t.text != (typing ? p.text : shown.GetValueOrDefault(t, ""))) { if (typing) Print(t, p.text, p.name); pending[t] = (t.text, 0, t.name); }
        }
        foreach (var entry in pending.ToArray())
            if (flush || entry.Value.frames >= 25 || !entry.Key || !entry.Key.isActiveAndEnabled) { pending.Remove(entry.Key); Print(entry.Key, entry.Value.text, entry.Value.name); }
    }

    static void Print(Text t, string text, string name)
    {
        if (text.Length > 0 && shown.GetValueOrDefault(t) != text) Console.WriteLine("[text] " + name + ": " + text.Replace("\n", " | "));
        shown[t] = text;
    }
}
