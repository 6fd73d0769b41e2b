/*
 * Holds PowerWorld, the shared setup of the power tests, and tests of mana, HUD icons and limits.
 * PowerWorld builds the game with a hall from (-10, -10) to (10, 10) and runs an optional callback
 * while the scene is built, so crosses exist before PowerMgr starts and counts them. Its Use
 * method fills mana, sets a target and drives one key press through Engine frames. The tests turn
 * crosses over time and read mana, gauge fill and icon sprite names, which are "disabled",
 * "normal", "active" or "empty".
 */
using System;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The host's game scene that the powers work in, its hall widened, with the objects made by scene while the
/// scene is built.</summary>
class PowerWorld
{
    public GameObject Player;
    public Transform Canvas;
    public TargetingMgr Targeting;
    /// <summary>
    /// Read from the singleton on each access rather than kept, so it always gives the current
    /// PowerMgr.
    /// </summary>
    public PowerMgr Mana { get { return PowerMgr.GetInstance(); } }

    public PowerWorld(Action scene = null)
    {
        Player = EngineTest.Game(() =>
        {
            EngineTest.Room("Floor1", "Hall", new Vector2(-10, -10), new Vector2(10, 10));
            Canvas = GameObject.Find("ui_mainhud").transform;
            // The caller's callback runs after the room and canvas lookup, inside the same scene
            // build.
            scene?.Invoke();
        });
        Targeting = Player.GetComponent<TargetingMgr>();
    }

    /// <summary>Crosses made in the scene (PowerMgr gathers them at its start) at x = 1, 2, ..., each turned down when
    /// asked, as Trigger_RotateCross reads its angle at start.</summary>
    public static Trigger_RotateCross[] Crosses(params bool[] turned)
    {
        var c = new Trigger_RotateCross[turned.Length];
        for (int i = 0; i < c.Length; i++)
        {
            // Cross i stands at x = i + 1, y = 1 and is named from 1 upward: Crosses(true, false)
            // gives cross1 at (1, 1) and cross2 at (2, 1).
            c[i] = EngineTest.Add<Trigger_RotateCross>("cross" + (i + 1), i + 1, 1);
            // A turned cross is rotated 180 degrees about z before its start reads the angle.
            if (turned[i]) c[i].transform.localEulerAngles = new Vector3(0, 0, 180);
        }
        return c;
    }

    /// <summary>Full mana, the target picked, then the power's button held for some frames and let go.</summary>
    public void Use(KeyCode key, GameObject target, int frames = 1)
    {
        // Mana is filled first, so checks after Use compare against the maximum and never fail for
        // lack of mana.
        Mana.mana = Mana.maxMana;
        Targeting.SetTarget(target);
        Engine.SetKeys(key);
        Engine.Frames(frames);
        Engine.SetKeys();
        // One extra frame after letting go lets the release take effect before Use returns.
        Engine.Frame();
    }
}

public class J16_ManaTests : EngineTest
{
    [Fact]
    public void J16_mana_is_spent_and_regenerates_to_the_cap_and_hud_icons_show_power_state()
    {
        Trigger_RotateCross[] crosses = null;
        var w = new PowerWorld(() => crosses = PowerWorld.Crosses(false, false, false, false));
        Image Icon(string power) { return w.Canvas.Find("icon" + power).GetComponent<Image>(); }
        var gauge = w.Canvas.Find("manaGauge").GetComponent<Image>();

        // With no cross turned, one second leaves mana and the gauge at zero and the icon
        // disabled.
        Engine.Seconds(1);
        Assert.Equal(0f, w.Mana.mana);
        Assert.Equal(0f, gauge.fillAmount);
        Assert.Equal("disabled", Icon("Telekinesis").sprite.name);
        // One turned cross brings mana to about 25 in three seconds, and the gauge fill of 0.25
        // follows mana over a maximum of 100.
        crosses[0].SetUpright(false);
        Engine.Seconds(3);
        Assert.Equal(25f, w.Mana.mana, 1);
        Assert.Equal(0.25f, gauge.fillAmount, 2);
        // With all four turned, three more seconds reach the cap of 100 and a full gauge.
        crosses[1].SetUpright(false);
        crosses[2].SetUpright(false);
        crosses[3].SetUpright(false);
        Engine.Seconds(3);
        Assert.Equal(100f, w.Mana.mana);
        Assert.Equal(1f, gauge.fillAmount);
        Assert.Equal(4, w.Mana.TurnedCrossesAmount());

        var box = Add<Tel_Target_Levitate>("box", 1);
        w.Targeting.SetTarget(box.gameObject);
        // After 60 frames on the box, the Telekinesis icon is ready while MindControl stays
        // disabled for this kind of target.
        Engine.Frames(60);
        Assert.Contains(Icon("Telekinesis").sprite.name, new[] { "normal", "active" });
        Assert.Equal("disabled", Icon("MindControl").sprite.name);
        // One frame with the key down shows the icon active and takes mana from 100 to between 49
        // and 50.
        Engine.SetKeys(KeyCode.Alpha1);
        Engine.Frame();
        Assert.Equal("active", Icon("Telekinesis").sprite.name);
        Assert.InRange(w.Mana.mana, 49f, 50f);
        Engine.SetKeys();
        Engine.Frame();
        // The release leaves one icon clone under the spawner, and it is gone after 5.1 seconds.
        var spawner = hudIconSpawner.GetInstance().transform;
        Assert.Equal("icon_PowerTelekinesis(Clone)", spawner.GetChild(0).name);
        Engine.Seconds(5.1f);
        Assert.Equal(0, spawner.childCount);

        // A power that is not allowed shows "empty" rather than "disabled".
        w.Player.GetComponent<Confusion>().allowed = false;
        Engine.Frame();
        Assert.Equal("empty", Icon("Confusion").sprite.name);
    }

    [Fact]
    public void Hud_icons_follow_their_target_and_tutorial_helpers_follow_their_power()
    {
        var w = new PowerWorld(() => PowerWorld.Crosses(true, true));
        Engine.BeginScene();
        var arrow = Add<hudTelekinesisTutHelperArrow>("tkArrow");
        arrow.gameObject.AddComponent<SpriteRenderer>();
        arrow.trg = Add<Tel_Target_Levitate>("box", 1);
        var mcArrow = Add<hudMindControlTutHelperArrow>("mcArrow");
        mcArrow.gameObject.AddComponent<SpriteRenderer>();
        var npc = Npc("npc", new Vector3(2, 0));
        npc.gameObject.AddComponent<MindCon_Trg_FireTrigger>();
        var head = Obj("head", w.Canvas).AddComponent<Image>().gameObject.AddComponent<uiEnableHeadAnimatorIfCombustionAvailable>();
        head.gameObject.AddComponent<uiSpriteAnimator>();
        head.unanimatedSprite = new Sprite();
        Engine.EndScene();

        // The alert icon, parented to the spawner, tracks the npc: moving the npc 1 to the right
        // moves the icon's anchored x to the right on the next frame.
        var icon = hudIconSpawner.GetInstance().Spawn(npc.transform, hudIconSpawner.SpawnType.AlertIndicator);
        Engine.Frame();
        var at = ((RectTransform)icon.transform).anchoredPosition;
        npc.transform.position += new Vector3(1, 0);
        Engine.Frame();
        Assert.True(((RectTransform)icon.transform).anchoredPosition.x > at.x);
        Assert.Equal(hudIconSpawner.GetInstance().transform, icon.transform.parent);
        // With destroyWhenParentIsDisabled set, destroying the tracked object destroys the marker
        // within two frames, and a destroyed Unity object tests as false.
        var marker = hudIconSpawner.GetInstance().Spawn(Obj("gone").transform, hudIconSpawner.SpawnType.NewLines).GetComponent<HUDtrackingSys>();
        marker.destroyWhenParentIsDisabled = true;
        UnityEngine.Object.Destroy(marker.parent.gameObject);
        Engine.Frames(2);
        Assert.False(marker);

        // The tutorial arrow stays hidden until the Alpha1 power is held on its box, shows within
        // 20 frames and hides two frames after release.
        var arrowRen = arrow.GetComponent<SpriteRenderer>();
        Assert.False(arrowRen.enabled);
        w.Mana.mana = 100;
        w.Targeting.SetTarget(arrow.trg.gameObject);
        Engine.SetKeys(KeyCode.Alpha1);
        Assert.True(Engine.RunUntil(() => arrowRen.enabled, 20));
        Engine.SetKeys();
        Engine.Frames(2);
        Assert.False(arrowRen.enabled);

        Assert.False(mcArrow.GetComponent<SpriteRenderer>().enabled);
        // Using Alpha2 on an npc with MindCon_Trg_FireTrigger leaves the power waiting for a
        // destination, and the mind-control arrow appears while it waits.
        w.Use(KeyCode.Alpha2, npc.gameObject);
        Assert.True(w.Player.GetComponent<MindControl>().IsPendingForDest());
        Assert.True(Engine.RunUntil(() => mcArrow.GetComponent<SpriteRenderer>().enabled, 20));

        // The head animates at 100 mana; at 0 with regen stopped it stops and shows
        // unanimatedSprite.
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
        Trigger_RotateCross[] crosses = null;
        PowerLimiter limiter = null;
        var w = new PowerWorld(() =>
        {
            crosses = PowerWorld.Crosses(false, false, false);
            // The third cross is switched off and the limiter is made inactive, both before
            // PowerMgr starts.
            crosses[2].gameObject.SetActive(false);
            limiter = Obj("limiter", null, false).AddComponent<PowerLimiter>();
        });
        // One turned cross gives 50 mana after four seconds.
        crosses[0].SetUpright(false);
        Engine.Seconds(4);
        Assert.Equal(50f, w.Mana.mana, 1);
        Assert.Equal(1, w.Mana.TurnedCrossesAmount());

        crosses[1].SetUpright(false);
        // With two turned crosses and the limiter active, mana reads 30 after four seconds; once
        // the limiter is off it reaches 100 in four more.
        limiter.gameObject.SetActive(true);
        Engine.Seconds(4);
        Assert.Equal(30f, w.Mana.mana, 1);
        limiter.gameObject.SetActive(false);
        Engine.Seconds(4);
        Assert.Equal(100f, w.Mana.mana);

        // While the fullscreen message is shown, the press spends nothing and the box gets no
        // master.
        MessageMgr.GetInstance().msgHostFullscreen.gameObject.SetActive(true);
        var box = Add<Tel_Target_Levitate>("box", 1);
        w.Use(KeyCode.Alpha1, box.gameObject);
        Assert.Equal(100f, w.Mana.mana);
        Assert.False(box.HasMaster);
    }
}
