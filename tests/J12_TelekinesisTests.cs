/*
 * Drives telekinesis on key Alpha1 through PowerWorld, which exposes the player, mana, targeting
 * and a Use helper taking a key, a target and a number. With 55 the effects happen, and with 30
 * the door stays. Off makes an inactive object for a target to switch on. The tests cover
 * levitation and landing, the effect of each target kind, the pillar ending the game, the
 * conditions the power checks, and staggering the priest.
 */
using StandIn;
using UnityEngine;
using Xunit;

public class J12_TelekinesisTests : EngineTest
{
    static GameObject Off(string name) { return Obj(name, null, false); }

    [Fact]
    public void J12_telekinesis_levitates_and_fires_its_targets_draining_mana()
    {
        var w = new PowerWorld();
        Engine.BeginScene();
        var box = Add<Tel_Target_Levitate>("box", 1);
        // landLine 0 is the height the box returns to once released, asserted as y between -0.05
        // and 0.01.
        box.gameObject.AddComponent<TelekinesisGravity>().landLine = 0;
        var door = Add<Tel_Target_DisableObject>("door", 1);
        door.trg = Obj("doorPanel");
        var lever = Add<Tel_Target_FireTrigger>("lever", 1);
        var leverLight = Off("leverLight");
        lever.gameObject.AddComponent<Trigger_ActivateObjects>().objectList = new[] { leverLight };
        Engine.EndScene();

        // Starting from 100 mana, holding Alpha1 and W for 0.5 s lifts the box to y 1.5 to 1.7 and
        // leaves 25 to 45 mana, so 55 to 75 is spent.
        w.Mana.mana = 100;
        w.Targeting.SetTarget(box.gameObject);
        Engine.SetKeys(KeyCode.Alpha1, KeyCode.W);
        Engine.Seconds(0.5f);
        Assert.True(box.HasMaster);
        Assert.InRange(box.transform.position.y, 1.5f, 1.7f);
        Assert.InRange(w.Mana.mana, 25f, 45f);
        // Releasing the keys ends levitation within two frames, and after two seconds the box has
        // settled at its landLine.
        Engine.SetKeys();
        Engine.Frames(2);
        Assert.False(w.Player.GetComponent<Telekinesis>().isLevitating);
        Engine.Seconds(2);
        Assert.InRange(box.transform.position.y, -0.05f, 0.01f);

        // Each successful use adds one to telekinesisCount, so the door and the lever give 2.
        w.Use(KeyCode.Alpha1, door.gameObject, 55);
        w.Use(KeyCode.Alpha1, lever.gameObject, 55);
        Assert.False(door.trg.activeSelf);
        Assert.True(leverLight.activeSelf);
        Assert.Equal(2, JournalMgr.GetInstance().stats.telekinesisCount);
    }

    [Fact]
    public void Each_target_kind_does_its_effect_and_the_pillar_ends_the_game()
    {
        var w = new PowerWorld();
        Engine.BeginScene();
        var lamp = Add<Tel_Target_BreakLight>("lamp", 1);
        lamp.cone = Obj("cone");
        lamp.darknessTexture = Off("darkness");
        var car = Add<Tel_Target_Car>("car", 1);
        car.vehicleStartedOverlayObj = Off("overlay");
        var shot = Add<Tel_Target_ShootingTarget>("shot", 1);
        shot.nextTarget = Off("nextShot");
        var shard = Add<Tel_Target_IceShard>("shard", 1);
        shard.victim = Obj("victim");
        shard.corpseObject = Off("corpse");
        var chandelier = Add<Tel_Target_Chandelier>("chandelier", 1);
        chandelier.target = Obj("below");
        chandelier.torchReadyObj = Off("torch");
        var saw = Add<Tel_Target_Saw>("saw", 1);
        saw.victim = Obj("sawVictim");
        saw.corpseObject = Off("sawCorpse");
        var piano = Add<Tel_Target_Piano>("piano", 1);
        piano.gameObject.AddComponent<WorldInteraction_PianoFix>();
        piano.victim = Obj("pianist");
        piano.corpseObject = Off("pianistCorpse");
        var mower = Add<Tel_Target_Lawnmower_Start>("mower", 1);
        mower.activateObject = Off("mowerRunning");
        var vent = Add<Tel_Target_Ventilation>("vent", 1);
        vent.target = Add<WorldInteraction_TurnOffVentilation>("ventilation");
        vent.target.postmoddedState = Off("ventBroken");
        var pillar = Add<Tel_Target_Pillar>("pillar", 1);
        // With durabilityLeft at 1, a single use brings the pillar down. Its victim is placed at
        // (3, 3), where the killing zone is created.
        pillar.durabilityLeft = 1;
        pillar.victim = Obj("pillarVictim", null, true, 3, 3);
        pillar.killingZone = Add<ItemUseArea>("underPillar", 3, 3);
        pillar.killingZone.areas = new[] { new ActivationTrigger.ActTrigger { min = new Vector3(-1, -1), max = new Vector3(1, 1) } };
        Engine.EndScene();

        // All nine targets are used before the pillar, and their results are checked after ten
        // more frames.
        foreach (var trg in new MonoBehaviour[] { lamp, car, shot, shard, chandelier, saw, piano, mower, vent })
            w.Use(KeyCode.Alpha1, trg.gameObject, 55);
        Engine.Frames(10);
        Assert.False(lamp.cone.activeSelf || lamp.gameObject.activeSelf);
        Assert.True(lamp.darknessTexture.activeSelf);
        Assert.True(car.vehicleStartedOverlayObj.activeSelf);
        Assert.True(shot.nextTarget.activeSelf && !shot.gameObject.activeSelf);
        Assert.True(shard.corpseObject.activeSelf && !shard.victim.activeSelf);
        Assert.True(chandelier.torchReadyObj.activeSelf && !chandelier.gameObject.activeSelf);
        Assert.True(saw.corpseObject.activeSelf && !saw.victim.activeSelf);
        Assert.True(piano.corpseObject.activeSelf && !piano.victim.activeSelf && !piano.gameObject.activeSelf);
        Assert.True(mower.activateObject.activeSelf && !mower.gameObject.activeSelf);
        // The kill page at index 1 is expected to show two hints after these effects.
        Assert.Equal(2, JournalMgr.GetInstance().killPages[1].hintsVisible);
        Assert.True(vent.target.isChecking && vent.target.postmoddedState.activeSelf);

        // The pillar falling on its victim ends the game: its kill movie, then the main menu.
        w.Use(KeyCode.Alpha1, pillar.gameObject, 55);
        // One frame after the pillar use, the main menu is open with its New Game button active.
        Engine.Frame();
        Assert.True(MenuMgr.GetInstance().IsMenuOpen() && MenuMgr.GetInstance().btnNewGame.activeSelf);
    }

    [Fact]
    public void Telekinesis_needs_mana_a_full_hold_a_visible_room_and_a_clear_way()
    {
        var w = new PowerWorld();
        Engine.BeginScene();
        var door = Add<Tel_Target_DisableObject>("door", 1);
        door.trg = Obj("doorPanel");
        var box = Add<Tel_Target_Levitate>("box", 9.5f);
        Engine.EndScene();

        // With the number 30, the door panel stays active.
        w.Use(KeyCode.Alpha1, door.gameObject, 30);
        Assert.True(door.trg.activeSelf);

        // With regeneration off and 40 mana, holding Alpha1 for 1.5 s neither fires the door nor
        // spends any mana.
        w.Mana.manaRegenSpeed = 0;
        w.Mana.mana = 40;
        Engine.SetKeys(KeyCode.Alpha1);
        Engine.Seconds(1.5f);
        Engine.SetKeys();
        Engine.Frame();
        Assert.True(door.trg.activeSelf);
        Assert.Equal(40f, w.Mana.mana);

        // The box starts at x=9.5. After one second of Alpha1 and D with 60 mana, it sits between
        // 9.9 and 10, has no master, and mana is 0.
        w.Mana.mana = 60;
        w.Targeting.SetTarget(box.gameObject);
        Engine.SetKeys(KeyCode.Alpha1, KeyCode.D);
        Engine.Seconds(1);
        Assert.InRange(box.transform.position.x, 9.9f, 10f);
        Assert.False(box.HasMaster);
        Assert.Equal(0f, w.Mana.mana);

        Engine.SetKeys();
        Engine.Frame();
        var crate = Add<Tel_Target_Levitate>("crate", 5);
        // A wall 0.2 wide and 4 tall at x=5.5 keeps the crate, starting at 5, below x=5.2 while
        // the player walks right.
        Add<BoxCollider2D>("wall", 5.5f).size = new Vector2(0.2f, 4);
        w.Mana.mana = 60;
        w.Targeting.SetTarget(crate.gameObject);
        Engine.SetKeys(KeyCode.Alpha1, KeyCode.D);
        Engine.Seconds(1);
        Assert.InRange(crate.transform.position.x, 5f, 5.2f);
    }

    [Fact]
    public void Telekinesis_on_a_priest_staggers_him_until_his_cross_drops()
    {
        var w = new PowerWorld();
        Engine.BeginScene();
        var priest = Add<Tel_Target_Lagel>("Lagel", 2);
        var ai = priest.gameObject.AddComponent<PriestAI>();
        // The AI and the animation manager are disabled so their updates do not run. Their fields
        // change only through the telekinesis target.
        ai.enabled = false;
        ai.droppableCross = Off("cross");
        priest.gameObject.AddComponent<NpcAnimationMgr>().enabled = false;
        Engine.EndScene();
        var priestAi = priest.GetComponent<PriestAI>();

        // Four uses leave one stagger sustain, keep the cross hidden and set the fallRight
        // override. The fifth use brings the count to 0 and activates the cross.
        for (int i = 0; i < 4; i++) w.Use(KeyCode.Alpha1, priest.gameObject, 55);
        Assert.Equal(1, priestAi.staggerSustainsLeft);
        Assert.False(priestAi.droppableCross.activeSelf);
        Assert.Equal("fallRight", priest.GetComponent<NpcAnimationMgr>().overrideAnimation);
        w.Use(KeyCode.Alpha1, priest.gameObject, 55);
        Assert.Equal(0, priestAi.staggerSustainsLeft);
        Assert.True(priestAi.droppableCross.activeSelf);
    }
}
