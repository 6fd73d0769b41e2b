// The start: plays the engine's part for the game on the stand-in engine. Each input line is one frame's held keys by
// KeyCode name (e.g. "W Return"), held for N frames when the line ends with "*N" (e.g. "D *30"); "wait N" lets N frames
// pass without keys and an empty line one frame. Prints the
// game's Debug.Log lines and the text it puts on screen; ends when the game quits or the input ends.
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        Engine.Log = line => Console.WriteLine("[log] " + line);
        Engine.SceneLoader = Scenes.Build;
        var shown = new Dictionary<UnityEngine.UI.Text, string>();
        Scenes.Start();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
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
                foreach (var t in UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Text>())
                    if (t.isActiveAndEnabled && (!shown.TryGetValue(t, out var old) || old != t.text) && (shown[t] = t.text).Length > 0)
                        Console.WriteLine("[text] " + t.name + ": " + t.text.Replace("\n", " | "));
            }
        }
        Engine.SetKeys();
        Engine.Quit();
        Console.WriteLine(Engine.QuitRequested ? "[host] the game quit" : "[host] input ended");
        return 0;
    }
}
