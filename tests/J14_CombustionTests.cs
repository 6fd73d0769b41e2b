/*
 * Tests for the power fired with Alpha4: a PowerWorld is built with crosses placed in its scene
 * callback, targets are added between BeginScene and EndScene, and Engine frames and keys then
 * drive each cast. The first test fires once with no target and then at each target, checking
 * flight, corpses and journal counts. The second turns crosses and sets mana by hand to show when
 * the power refuses to fire.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

public class J14_CombustionTests : EngineTest
{
    /// <summary>
    /// Single throws unless exactly one fireball exists, so callers look right after a cast, once
    /// the previous fireball has gone.
    /// </summary>
    static FireballSys Fireball() { return Object.FindObjectsOfType<FireballSys>().Single(); }

    [Fact]
    public void J14_with_two_crosses_turned_the_fireball_flies_and_burns_what_it_hits()
    {
        // The crosses are made inside the scene callback so PowerMgr counts both turned crosses at
        // its start, which the count check after EndScene confirms.
        var w = new PowerWorld(() => PowerWorld.Crosses(true, true));
        Engine.BeginScene();
        var dummy = Add<Combustion_Trg_Tutorial>("dummy", 0, 3);
        dummy.corpseObj = Obj("dummyCorpse", null, false);
        var priest = Add<Combustion_Trg_Priest>("priest", -3, 0);
        priest.corpseObject = Obj("priestCorpse", null, false);
        var will = Add<Combustion_Trg_Will>("will", 3, -3);
        will.requireDeactivated = Obj("shield", null, false);
        will.corpseObj = Obj("willCorpse", null, false);
        var wayne = Add<Combustion_Trg_Wayne>("wayne", 4, 4);
        wayne.gameObject.AddComponent<WayneAI>().enabled = false;
        wayne.hpBar = HealthBarSys.GetInstance();
        foreach (var trg in new Component[] { dummy, priest, will, wayne }) trg.gameObject.AddComponent<BoxCollider2D>();
        Engine.EndScene();
        Assert.Equal(2, w.Mana.TurnedCrossesAmount());

        // With D held for three frames and no target, the shot checked below flies along +x at an
        // unchanged y.
        Engine.SetKeys(KeyCode.D);
        Engine.Frames(3);
        w.Use(KeyCode.Alpha4, null);
        var fb = Fireball();
        var from = fb.transform.position;
        // Use refills mana to the maximum before the cast, so between 50 and 51 left means one
        // cast took about half of a full bar.
        Assert.InRange(w.Mana.mana, 50f, 51f);
        Engine.Frames(10);
        Assert.True(fb.transform.position.x > from.x + 1f);
        Assert.Equal(from.y, fb.transform.position.y, 3);
        // After two seconds the untargeted fireball is gone, which the next Fireball() call needs.
        Engine.Seconds(2);
        Assert.Empty(Object.FindObjectsOfType<FireballSys>());

        w.Use(KeyCode.Alpha4, dummy.gameObject);
        // The dummy was placed at (0, 3), so a y component above 0.99 shows the shot is aimed at
        // the target rather than along the facing direction.
        Assert.True(Fireball().movementVector.y > 0.99f);
        Engine.Seconds(2);
        Assert.True(dummy.corpseObj.activeSelf && !dummy.gameObject.activeSelf);

        // Wayne is listed four times, and only the end state is checked: he and his health bar are
        // both inactive.
        foreach (var trg in new Combustion_Trg_Base[] { priest, will, wayne, wayne, wayne, wayne }) { w.Use(KeyCode.Alpha4, trg.gameObject); Engine.Seconds(2); }
        Assert.True(priest.corpseObject.activeSelf && !priest.gameObject.activeSelf);
        Assert.True(will.corpseObj.activeSelf && !will.gameObject.activeSelf);
        Assert.False(wayne.gameObject.activeSelf || wayne.hpBar.gameObject.activeSelf);
        // Kills count once per removed target (dummy, priest, Will, Wayne), while casts count all
        // eight: the untargeted one, the dummy and the six in the loop.
        Assert.Equal(4, JournalMgr.GetInstance().stats.combustKills);
        Assert.Equal(8, JournalMgr.GetInstance().stats.combusts);
    }

    [Fact]
    public void Combustion_needs_two_turned_crosses_mana_and_a_fallen_priest_cross()
    {
        Trigger_RotateCross[] crosses = null;
        // Only the first cross is turned, so the power starts with one turned cross.
        var w = new PowerWorld(() => crosses = PowerWorld.Crosses(true, false));
        Engine.BeginScene();
        var priest = Add<Combustion_Trg_Priest>("Lagel", 2);
        var ai = priest.gameObject.AddComponent<PriestAI>();
        ai.enabled = false;
        ai.droppableCross = Obj("cross", null, false);
        priest.gameObject.AddComponent<NpcAnimationMgr>().enabled = false;
        priest.gameObject.AddComponent<Tel_Target_Lagel>();
        priest.gameObject.AddComponent<BoxCollider2D>();
        Engine.EndScene();
        var comb = w.Player.GetComponent<Combustion>();

        w.Use(KeyCode.Alpha4, null);
        // With one turned cross the power is not available and nothing spawns.
        Assert.False(comb.CombustionAvailable);
        Assert.Empty(Object.FindObjectsOfType<FireballSys>());

        var icon = w.Canvas.Find("iconCombustion").GetComponent<UnityEngine.UI.Image>();
        // Regen is stopped so mana stays at 40 and the following checks depend only on the crosses
        // and that amount.
        w.Mana.manaRegenSpeed = 0;
        w.Mana.mana = 40;
        crosses[1].SetUpright(false);
        Engine.Frame();
        Assert.Equal("active", icon.sprite.name);
        Engine.Frame();
        Assert.Equal("disabled", icon.sprite.name);
        // Holding the key at 40 mana reports the power available but still spawns no fireball.
        Engine.SetKeys(KeyCode.Alpha4);
        Engine.Frame();
        Assert.True(comb.CombustionAvailable);
        Assert.Empty(Object.FindObjectsOfType<FireballSys>());
        Engine.SetKeys();

        // A first cast leaves the priest active; only after five uses of the Alpha1 power on him,
        // each held 55 frames, does the same cast remove him.
        w.Use(KeyCode.Alpha4, priest.gameObject);
        Engine.Seconds(1);
        Assert.True(priest.gameObject.activeSelf);
        for (int i = 0; i < 5; i++) w.Use(KeyCode.Alpha1, priest.gameObject, 55);
        w.Use(KeyCode.Alpha4, priest.gameObject);
        Engine.Seconds(1);
        Assert.False(priest.gameObject.activeSelf);
    }
}
