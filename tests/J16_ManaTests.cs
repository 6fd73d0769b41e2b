using System;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The game scene parts the powers work in, from the host's builders: input, menus, saving, sound, music, the
/// journal, messages, health bar, game over, the main camera, the HUD with its icon spawner and power icons, the player
/// with the four powers, and one room around it. The test's own objects are made in scene.</summary>
class PowerWorld
{
    public GameObject Player;
    public Transform Canvas, Prefabs;
    public MessageMgr Messages;
    public TargetingMgr Targeting;
    public GameObject Floor;
    public PowerMgr Mana { get { return PowerMgr.GetInstance(); } }

    public PowerWorld(Action<PowerWorld> scene = null)
    {
        Engine.BeginScene();
        Scenes.AddInputManager(new GameObject("InputManager"));
        new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
        new GameObject("GoogleAnalyticsMgr").AddComponent<GoogleAnalyticsMgr>().gameName = "game";
        new GameObject("MenuStacking").AddComponent<MenuStacking>();
        Scenes.AddSavingManager(new GameObject("SavingManager"));
        Scenes.AddAudio("AudioMgr", AudioMgr.VolumeType.Sfx);
        Scenes.AddMusic(new AudioClip { name = "music", length = 60f });
        Canvas = new GameObject("ui_mainhud").AddComponent<Canvas>().transform;
        ((RectTransform)Canvas).sizeDelta = new Vector2(800, 600);
        Prefabs = Obj("prefabs", null, false).transform;
        Scenes.AddPowerMgr();
        Player = Scenes.Player(Vector3.zero, Canvas);
        Scenes.AddPowers(Player, Prefabs, Canvas);
        Targeting = Player.GetComponent<TargetingMgr>();
        Floor = Scenes.Rooms(Player.transform, ("Floor1", "Hall", new Vector2(-10, -10), new Vector2(10, 10))).transform.Find("Floor1").gameObject;
        Scenes.AddMainCamera(Player.transform);
        Messages = Scenes.AddMessageMgr(Canvas);
        Scenes.AddJournal(Canvas, new[] { new JournalMgr.KillPage(), new JournalMgr.KillPage() }, new JournalMgr.Chore[0]);
        Scenes.AddFullMotionVideo(new GameObject("FullMotionVideo"));
        Scenes.AddHealthBar(Canvas);
        Scenes.AddGameOver(Canvas);
        Scenes.AddHudIconSpawner(Canvas, Prefabs);
        Scenes.AddPowerHud(Canvas);
        scene?.Invoke(this);
        Engine.EndScene();
        Engine.Frame();
    }

    public static GameObject Obj(string name, Transform parent = null, bool active = true, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        if (parent) go.transform.SetParent(parent, false);
        go.transform.position = new Vector3(x, y);
        go.SetActive(active);
        return go;
    }

    /// <summary>A cross in the scene, turned down when its angle says so, as Trigger_RotateCross reads it at start.</summary>
    public static Trigger_RotateCross Cross(string name, float x, bool turned)
    {
        var c = Add<Trigger_RotateCross>(name, x, 1);
        if (turned) c.transform.localEulerAngles = new Vector3(0, 0, 180);
        return c;
    }

    public static T Add<T>(string name, float x = 0, float y = 0) where T : Component { return Obj(name, null, true, x, y).AddComponent<T>(); }

    /// <summary>A walking character: a Route on the room's floor.</summary>
    public Route Npc(string name, float x, float y)
    {
        var rt = Add<Route>(name, x, y);
        rt.currentFloor = Floor;
        rt.rend = new Renderer[0];
        return rt;
    }

    /// <summary>Full mana, the target picked, then the power's button held for some frames and let go.</summary>
    public void Use(KeyCode key, GameObject target, int frames = 1)
    {
        Mana.mana = Mana.maxMana;
        Targeting.SetTarget(target);
        Engine.SetKeys(key);
        Engine.Frames(frames);
        Engine.SetKeys();
        Engine.Frame();
    }
}

public class J16_ManaTests : EngineTest
{
    [Fact]
    public void J16_mana_is_spent_and_regenerates_to_the_cap_and_hud_icons_show_power_state()
    {
        Trigger_RotateCross[] crosses = null;
        var w = new PowerWorld(s =>
        {
            crosses = new[] { PowerWorld.Add<Trigger_RotateCross>("cross1", 1), PowerWorld.Add<Trigger_RotateCross>("cross2", 2), PowerWorld.Add<Trigger_RotateCross>("cross3", 3), PowerWorld.Add<Trigger_RotateCross>("cross4", 4) };
        });
        Image Icon(string power) { return w.Canvas.Find("icon" + power).GetComponent<Image>(); }
        var gauge = w.Canvas.Find("manaGauge").GetComponent<Image>();

        Engine.Seconds(1);
        Assert.Equal(0f, w.Mana.mana);
        Assert.Equal("disabled", Icon("Telekinesis").sprite.name);
        crosses[0].SetUpright(false);
        Engine.Seconds(3);
        Assert.Equal(25f, w.Mana.mana, 1);
        Assert.Equal(0.25f, gauge.fillAmount, 2);
        crosses[1].SetUpright(false);
        crosses[2].SetUpright(false);
        crosses[3].SetUpright(false);
        Engine.Seconds(3);
        Assert.Equal(100f, w.Mana.mana);
        Assert.Equal(1f, gauge.fillAmount);
        Assert.Equal(4, w.Mana.TurnedCrossesAmount());

        var box = PowerWorld.Add<Tel_Target_Levitate>("box", 1);
        w.Targeting.SetTarget(box.gameObject);
        Engine.Frames(60);
        Assert.Contains(Icon("Telekinesis").sprite.name, new[] { "normal", "active" });
        Assert.Equal("disabled", Icon("MindControl").sprite.name);
        Engine.SetKeys(KeyCode.Alpha1);
        Engine.Frame();
        Assert.Equal("active", Icon("Telekinesis").sprite.name);
        Assert.InRange(w.Mana.mana, 49f, 50f);
        Engine.SetKeys();
        Engine.Frame();

        w.Player.GetComponent<Confusion>().allowed = false;
        Engine.Frame();
        Assert.Equal("empty", Icon("Confusion").sprite.name);
    }

    [Fact]
    public void J16_hud_icons_follow_their_target_and_tutorial_helpers_follow_their_power()
    {
        hudTelekinesisTutHelperArrow arrow = null;
        hudMindControlTutHelperArrow mcArrow = null;
        uiEnableHeadAnimatorIfCombustionAvailable head = null;
        Route npc = null;
        var w = new PowerWorld(s =>
        {
            arrow = PowerWorld.Add<hudTelekinesisTutHelperArrow>("tkArrow");
            arrow.gameObject.AddComponent<SpriteRenderer>();
            arrow.trg = PowerWorld.Add<Tel_Target_Levitate>("box", 1);
            mcArrow = PowerWorld.Add<hudMindControlTutHelperArrow>("mcArrow");
            mcArrow.gameObject.AddComponent<SpriteRenderer>();
            npc = s.Npc("npc", 2, 0);
            npc.gameObject.AddComponent<MindCon_Trg_FireTrigger>();
            head = PowerWorld.Obj("head", s.Canvas).AddComponent<Image>().gameObject.AddComponent<uiEnableHeadAnimatorIfCombustionAvailable>();
            head.gameObject.AddComponent<uiSpriteAnimator>();
            head.unanimatedSprite = new Sprite();
            PowerWorld.Cross("cross1", 1, true);
            PowerWorld.Cross("cross2", 2, true);
        });

        var icon = hudIconSpawner.GetInstance().Spawn(npc.transform, hudIconSpawner.SpawnType.AlertIndicator);
        Engine.Frame();
        var at = ((RectTransform)icon.transform).anchoredPosition;
        npc.transform.position += new Vector3(1, 0);
        Engine.Frame();
        Assert.True(((RectTransform)icon.transform).anchoredPosition.x > at.x);
        Assert.Equal(hudIconSpawner.GetInstance().transform, icon.transform.parent);

        var arrowRen = arrow.GetComponent<SpriteRenderer>();
        Assert.False(arrowRen.enabled);
        w.Mana.mana = 100;
        w.Targeting.SetTarget(arrow.trg.gameObject);
        Engine.SetKeys(KeyCode.Alpha1);
        Assert.True(Enumerable.Range(0, 20).Any(_ => { Engine.Frame(); return arrowRen.enabled; }));
        Engine.SetKeys();
        Engine.Frames(2);
        Assert.False(arrowRen.enabled);

        Assert.False(mcArrow.GetComponent<SpriteRenderer>().enabled);
        w.Use(KeyCode.Alpha2, npc.gameObject);
        Assert.True(w.Player.GetComponent<MindControl>().IsPendingForDest());
        Assert.True(Enumerable.Range(0, 20).Any(_ => { Engine.Frame(); return mcArrow.GetComponent<SpriteRenderer>().enabled; }));

        w.Mana.mana = 100;
        Engine.Frame();
        Assert.True(head.GetComponent<uiSpriteAnimator>().enabled);
        w.Mana.mana = 0;
        w.Mana.manaRegenSpeed = 0;
        Engine.Frame();
        Assert.False(head.GetComponent<uiSpriteAnimator>().enabled);
        Assert.Same(head.unanimatedSprite, head.GetComponent<Image>().sprite);
    }

    [Fact]
    public void Crosses_and_a_limiter_cap_mana_and_no_power_works_during_a_fullscreen_message()
    {
        PowerLimiter limiter = null;
        Trigger_RotateCross[] crosses = null;
        var w = new PowerWorld(s =>
        {
            crosses = new[] { PowerWorld.Add<Trigger_RotateCross>("cross1", 1), PowerWorld.Add<Trigger_RotateCross>("cross2", 2), PowerWorld.Add<Trigger_RotateCross>("cross3", 3) };
            crosses[2].gameObject.SetActive(false);
            limiter = PowerWorld.Add<PowerLimiter>("limiter");
            limiter.gameObject.SetActive(false);
        });
        crosses[0].SetUpright(false);
        Engine.Seconds(4);
        Assert.Equal(50f, w.Mana.mana, 1);
        Assert.Equal(1, w.Mana.TurnedCrossesAmount());

        crosses[1].SetUpright(false);
        limiter.gameObject.SetActive(true);
        Engine.Seconds(4);
        Assert.Equal(30f, w.Mana.mana, 1);
        limiter.gameObject.SetActive(false);
        Engine.Seconds(4);
        Assert.Equal(100f, w.Mana.mana);

        w.Messages.msgHostFullscreen.gameObject.SetActive(true);
        var box = PowerWorld.Add<Tel_Target_Levitate>("box", 1);
        w.Use(KeyCode.Alpha1, box.gameObject);
        Assert.Equal(100f, w.Mana.mana);
        Assert.False(box.HasMaster);
    }
}
