using System;
using System.IO;
using System.Runtime.CompilerServices;
using StandIn;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on an empty stand-in engine with its own persistent data folder; the data folder is the
/// build's Data/ copied once, with the test languages beside the shipped file.</summary>
public abstract class EngineTest : IDisposable
{
    public static readonly string DataRoot = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);

    [ModuleInitializer]
    internal static void SetUpData()
    {
        var loc = Path.Combine(DataRoot, "LocalizationData");
        Directory.CreateDirectory(loc);
        foreach (var f in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Data"))) File.Copy(f, Path.Combine(DataRoot, Path.GetFileName(f)), true);
        File.WriteAllText(Path.Combine(loc, "subtitles_en.xml"), Rows(("ID0001", "Press [INPUT=Use] to use"), ("ID0002", "One<br>Two…"), ("ID0003", "English only")));
        File.WriteAllText(Path.Combine(loc, "subtitles_de.xml"), Rows(("ID0001", "Drücke [INPUT=Use]"), ("ID0002", "Eins")));
        File.WriteAllText(Path.Combine(loc, "subtitles_fr_old.xml"), Rows(("ID0001", "ancien")));
        File.WriteAllText(Path.Combine(loc, "blacklist.txt"), "old");
        Engine.DataPath = DataRoot;
        AppDomain.CurrentDomain.ProcessExit += (s, e) => { try { Directory.Delete(DataRoot, true); } catch (IOException) { } };
    }

    static string Rows(params (string id, string text)[] rows)
    {
        var s = "<Table>";
        foreach (var r in rows) s += "<Row><Cell>Lucifer</Cell><Cell>1</Cell><Cell/><Cell>" + System.Security.SecurityElement.Escape(r.text) + "</Cell><Cell>" + r.id + "</Cell></Row>";
        return s + "</Table>";
    }

    protected readonly string Persistent = Path.Combine(DataRoot, "persistent-" + Guid.NewGuid().ToString("N"));
    protected readonly System.Collections.Generic.List<string> Logged = new System.Collections.Generic.List<string>();

    protected EngineTest()
    {
        Engine.Reset();
        Engine.PersistentDataPath = Persistent;
        Engine.Log = Logged.Add;
    }

    /// <summary>Fails the test when a script threw during it (the engine logs such an exception and goes on).</summary>
    public virtual void Dispose()
    {
        var thrown = Engine.Exceptions.ToArray();
        Engine.Reset();
        if (Directory.Exists(Persistent)) Directory.Delete(Persistent, true);
        Assert.Empty(thrown);
    }

    /// <summary>Adds a GameObject with components; their Awake runs at once unless inside Engine.BeginScene.</summary>
    protected static GameObject Make(string name, params Type[] components) { return new GameObject(name, components); }
}
