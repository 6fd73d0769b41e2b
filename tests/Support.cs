using System;
using System.IO;
using System.Linq;
using System.Reflection;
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
        File.WriteAllText(Path.Combine(loc, "subtitles_en.xml"), Rows(("ID0001", "Press [INPUT=Use] to use"), ("ID0002", "One<br>Two…"), ("ID0003", "English only"), ("ID0004", "Press [INPUT=Use] to look<br>closer")));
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
        Engine.DataPath = DataRoot;
        Engine.SceneLoader = Scenes.Build;
        Engine.Log = Logged.Add;
        // Statics of the game that hold for the rest of a run (the debug unlock, the alert bar's state); each test is a new run.
        const BindingFlags hidden = BindingFlags.NonPublic | BindingFlags.Static;
        typeof(DebugMgr).GetField("_debugAllowed", hidden).SetValue(null, false);
        typeof(Confu_Trg_DelayedAlert).GetField("_healthBarActive", hidden).SetValue(null, false);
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

    /// <summary>Holds the keys for one frame, then lets the given frames pass without keys.</summary>
    internal static void Press(KeyCode key, int frames = 1) { Engine.SetKeys(key); Engine.Frame(); Engine.SetKeys(); Engine.Frames(frames); }

    /// <summary>Starts the host's intro scene and runs until the consent panel asks (first run) or the intro plays.</summary>
    internal static IntroMgr StartIntro()
    {
        Scenes.Start();
        Engine.Seconds(1.1f);
        return UnityEngine.Object.FindObjectOfType<IntroMgr>();
    }

    /// <summary>Runs the intro on until the game scene's main menu is open.</summary>
    internal static MenuMgr ToMenu()
    {
        Assert.True(Engine.RunUntil(() => MenuMgr.GetInstance() && MenuMgr.GetInstance().IsMenuOpen(), 2000));
        Engine.Frames(2);
        return MenuMgr.GetInstance();
    }

    /// <summary>From a first start to the game scene's main menu, consent given and profile 1 named.</summary>
    internal static MenuMgr StartToMenu()
    {
        StartIntro();
        Press(KeyCode.Return, 12);
        ToMenu();
        Press(KeyCode.Return, 12);
        Press(KeyCode.DownArrow, 12);
        Press(KeyCode.Return, 12);
        return MenuMgr.GetInstance();
    }

    /// <summary>Quits and starts the program again on the same persistent data, up to the main menu.</summary>
    protected MenuMgr Restart()
    {
        Engine.Reset();
        Engine.PersistentDataPath = Persistent;
        StartIntro();
        return ToMenu();
    }

    /// <summary>The host's game scene loaded from its intro (keeping what the intro keeps, in the language chosen), the
    /// level's objects made by level while it is built, then started with New game; returns the player.</summary>
    internal static GameObject Game(Action level = null)
    {
        Scenes.Start();
        Engine.SceneLoader = (i, n) => { Scenes.Build(i, n); level?.Invoke(); Engine.SceneLoader = Scenes.Build; };
        UnityEngine.SceneManagement.SceneManager.LoadScene(1);
        Engine.Frames(2);
        LocalizationSys.Reload();
        MenuMgr.GetInstance().cb_NewGame();
        Engine.Frames(10);
        return Movement.GetInstance().gameObject;
    }

    /// <summary>Game with the player moved to a position after New game.</summary>
    internal static GameObject Game(Vector3 at, Action level = null)
    {
        var p = Game(level);
        p.transform.position = at;
        return p;
    }

    /// <summary>Sets a room of the host's room layout, adding it if new, to the rectangle from min to max (call inside Game's level).</summary>
    internal static void Room(string floor, string name, Vector2 min, Vector2 max)
    {
        var srb = UnityEngine.Object.FindObjectOfType<StaticRoomBinding>();
        var room = srb.transform.Find(floor + "/" + name)?.GetComponent<ActivationTrigger>();
        if (!room)
        {
            room = new GameObject(name).AddComponent<ActivationTrigger>();
            room.transform.SetParent(srb.transform.Find(floor), false);
            new GameObject(name).transform.SetParent(srb.dynamicEnvContainer.GetChild(0).Find(floor), false);
        }
        room.triggers = new[] { new ActivationTrigger.ActTrigger { min = new Vector3(min.x, max.y), max = new Vector3(max.x, min.y) } };
        srb.RefreshActivationTriggers();
    }

    /// <summary>The texts of the HUD messages on screen.</summary>
    internal static string[] Messages() { return MessageMgr.GetInstance().msgHost.GetComponentsInChildren<UnityEngine.UI.Text>().Select(t => t.text).ToArray(); }

    internal static GameObject Obj(string name, Transform parent = null, bool active = true, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        if (parent) go.transform.SetParent(parent, false);
        go.transform.position = new Vector3(x, y);
        go.SetActive(active);
        return go;
    }

    internal static T Add<T>(string name, float x = 0, float y = 0) where T : Component { return Obj(name, null, true, x, y).AddComponent<T>(); }

    internal static WaypointData Waypoints(string name, bool loop, params WaypointData.Waypoint[] points)
    {
        var w = Add<WaypointData>(name);
        w.waypoints = points.ToList();
        w.loop = loop;
        return w;
    }

    internal static WaypointData.Waypoint Wp(float x, float y, float speed = 1f, float pause = 0f, GameObject interact = null, params string[] lines)
    {
        return new WaypointData.Waypoint { position = new Vector3(x, y), speedToNext = speed, pausePeriod = pause, interactObject = interact, lines = lines };
    }

    /// <summary>An NPC on Floor1 with its sprite, collider, speech and route.</summary>
    internal static Route Npc(string name, Vector3 pos, WaypointData route = null)
    {
        var rt = Add<Route>(name, pos.x, pos.y);
        new GameObject("sprite", typeof(SpriteRenderer)).transform.SetParent(rt.transform, false);
        rt.gameObject.AddComponent<CircleCollider2D>().radius = 0.1f;
        var dot = rt.gameObject.AddComponent<DialogOverTime>();
        dot.lines = dot.initialDialog = new string[0];
        rt.rend = new Renderer[0];
        rt.currentFloor = UnityEngine.Object.FindObjectOfType<StaticRoomBinding>().transform.Find("Floor1").gameObject;
        rt.waypointsContainer = route;
        return rt;
    }

    /// <summary>Gives a character a sprite child playing blank clips of the keys, driven by NpcAnimationMgr.</summary>
    internal static AnimationSystem Animated(GameObject go, params string[] keys)
    {
        var asys = Obj("sprite", go.transform).AddComponent<SpriteRenderer>().gameObject.AddComponent<AnimationSystem>();
        asys.animationDB = Scenes.BlankAnimations(keys);
        go.AddComponent<NpcAnimationMgr>();
        return asys;
    }
}
