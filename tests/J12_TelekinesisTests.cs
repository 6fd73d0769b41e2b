using StandIn;
using UnityEngine;
using Xunit;

public class J12_TelekinesisTests : EngineTest
{
    static GameObject Off(string name) { return PowerWorld.Obj(name, null, false); }

    [Fact]
    public void J12_telekinesis_levitates_and_fires_each_target_kind_draining_mana()
    {
        Tel_Target_Levitate box = null;
        Tel_Target_DisableObject door = null;
        Tel_Target_FireTrigger lever = null;
        Tel_Target_BreakLight lamp = null;
        Tel_Target_Car car = null;
        Tel_Target_ShootingTarget shot = null;
        Tel_Target_IceShard shard = null;
        Tel_Target_Chandelier chandelier = null;
        Tel_Target_Saw saw = null;
        Tel_Target_Pillar pillar = null;
        Tel_Target_Piano piano = null;
        Tel_Target_Lawnmower_Start mower = null;
        Tel_Target_Ventilation vent = null;
        GameObject leverLight = Off("leverLight");
        var w = new PowerWorld(s =>
        {
            box = PowerWorld.Add<Tel_Target_Levitate>("box", 1);
            box.gameObject.AddComponent<TelekinesisGravity>().landLine = 0;
            door = PowerWorld.Add<Tel_Target_DisableObject>("door", 1);
            door.trg = PowerWorld.Obj("doorPanel");
            lever = PowerWorld.Add<Tel_Target_FireTrigger>("lever", 1);
            lever.gameObject.AddComponent<Trigger_ActivateObjects>().objectList = new[] { leverLight };
            lamp = PowerWorld.Add<Tel_Target_BreakLight>("lamp", 1);
            lamp.cone = PowerWorld.Obj("cone");
            lamp.darknessTexture = Off("darkness");
            car = PowerWorld.Add<Tel_Target_Car>("car", 1);
            car.vehicleStartedOverlayObj = Off("overlay");
            shot = PowerWorld.Add<Tel_Target_ShootingTarget>("shot", 1);
            shot.nextTarget = Off("nextShot");
            shard = PowerWorld.Add<Tel_Target_IceShard>("shard", 1);
            shard.victim = PowerWorld.Obj("victim");
            shard.corpseObject = Off("corpse");
            chandelier = PowerWorld.Add<Tel_Target_Chandelier>("chandelier", 1);
            chandelier.target = PowerWorld.Obj("below");
            chandelier.torchReadyObj = Off("torch");
            saw = PowerWorld.Add<Tel_Target_Saw>("saw", 1);
            saw.victim = PowerWorld.Obj("sawVictim");
            saw.corpseObject = Off("sawCorpse");
            pillar = PowerWorld.Add<Tel_Target_Pillar>("pillar", 1);
            pillar.durabilityLeft = 1;
            pillar.victim = PowerWorld.Obj("pillarVictim", null, true, 3, 3);
            pillar.killingZone = PowerWorld.Add<ItemUseArea>("underPillar", 3, 3);
            pillar.killingZone.areas = new[] { new ActivationTrigger.ActTrigger { min = new Vector3(-1, -1), max = new Vector3(1, 1) } };
            piano = PowerWorld.Add<Tel_Target_Piano>("piano", 1);
            piano.gameObject.AddComponent<WorldInteraction_PianoFix>();
            piano.victim = PowerWorld.Obj("pianist");
            piano.corpseObject = Off("pianistCorpse");
            mower = PowerWorld.Add<Tel_Target_Lawnmower_Start>("mower", 1);
            mower.activateObject = Off("mowerRunning");
            vent = PowerWorld.Add<Tel_Target_Ventilation>("vent", 1);
            vent.target = PowerWorld.Add<WorldInteraction_TurnOffVentilation>("ventilation");
            vent.target.postmoddedState = Off("ventBroken");
        });
        var tk = w.Player.GetComponent<Telekinesis>();

        w.Mana.mana = 100;
        w.Targeting.SetTarget(box.gameObject);
        Engine.SetKeys(KeyCode.Alpha1, KeyCode.W);
        Engine.Seconds(0.5f);
        Assert.True(box.HasMaster);
        Assert.InRange(box.transform.position.y, 1.5f, 1.7f);
        Assert.InRange(w.Mana.mana, 25f, 45f);
        Engine.SetKeys();
        Engine.Frames(2);
        Assert.False(tk.isLevitating);
        Engine.Seconds(2);
        Assert.InRange(box.transform.position.y, -0.05f, 0.01f);

        foreach (var trg in new MonoBehaviour[] { door, lever, lamp, car, shot, shard, chandelier, saw, pillar, piano, mower, vent })
            w.Use(KeyCode.Alpha1, trg.gameObject, 55);
        Engine.Frames(10);
        Assert.False(door.trg.activeSelf);
        Assert.True(leverLight.activeSelf);
        Assert.False(lamp.cone.activeSelf || lamp.gameObject.activeSelf);
        Assert.True(lamp.darknessTexture.activeSelf);
        Assert.True(car.vehicleStartedOverlayObj.activeSelf);
        Assert.True(shot.nextTarget.activeSelf && !shot.gameObject.activeSelf);
        Assert.True(shard.corpseObject.activeSelf && !shard.victim.activeSelf);
        Assert.True(chandelier.torchReadyObj.activeSelf && !chandelier.gameObject.activeSelf);
        Assert.True(saw.corpseObject.activeSelf && !saw.victim.activeSelf);
        Assert.False(pillar.gameObject.activeSelf);
        Assert.True(piano.corpseObject.activeSelf && !piano.victim.activeSelf && !piano.gameObject.activeSelf);
        Assert.True(mower.activateObject.activeSelf && !mower.gameObject.activeSelf);
        Assert.Equal(2, JournalMgr.GetInstance().killPages[1].hintsVisible);
        Assert.True(vent.target.isChecking && vent.target.postmoddedState.activeSelf);
        Assert.Equal(12, JournalMgr.GetInstance().stats.telekinesisCount);
    }

    [Fact]
    public void Telekinesis_needs_mana_a_full_hold_and_a_visible_room()
    {
        Tel_Target_DisableObject door = null;
        Tel_Target_Levitate box = null;
        var w = new PowerWorld(s =>
        {
            door = PowerWorld.Add<Tel_Target_DisableObject>("door", 1);
            door.trg = PowerWorld.Obj("doorPanel");
            box = PowerWorld.Add<Tel_Target_Levitate>("box", 9.5f);
        });

        w.Use(KeyCode.Alpha1, door.gameObject, 30);
        Assert.True(door.trg.activeSelf);

        w.Mana.manaRegenSpeed = 0;
        w.Mana.mana = 40;
        Engine.SetKeys(KeyCode.Alpha1);
        Engine.Seconds(1.5f);
        Engine.SetKeys();
        Engine.Frame();
        Assert.True(door.trg.activeSelf);
        Assert.Equal(40f, w.Mana.mana);

        w.Mana.mana = 60;
        w.Targeting.SetTarget(box.gameObject);
        Engine.SetKeys(KeyCode.Alpha1, KeyCode.D);
        Engine.Seconds(1);
        Assert.InRange(box.transform.position.x, 9.9f, 10f);
        Assert.False(box.HasMaster);
        Assert.Equal(0f, w.Mana.mana);
    }

    [Fact]
    public void Telekinesis_on_a_priest_staggers_him_until_his_cross_drops()
    {
        Tel_Target_Lagel priest = null;
        var w = new PowerWorld(s =>
        {
            priest = PowerWorld.Add<Tel_Target_Lagel>("Lagel", 2);
            var ai = priest.gameObject.AddComponent<PriestAI>();
            ai.enabled = false;
            ai.droppableCross = Off("cross");
            priest.gameObject.AddComponent<NpcAnimationMgr>().enabled = false;
        });
        var priestAi = priest.GetComponent<PriestAI>();

        for (int i = 0; i < 4; i++) w.Use(KeyCode.Alpha1, priest.gameObject, 55);
        Assert.Equal(1, priestAi.staggerSustainsLeft);
        Assert.False(priestAi.droppableCross.activeSelf);
        Assert.Equal("fallRight", priest.GetComponent<NpcAnimationMgr>().overrideAnimation);
        w.Use(KeyCode.Alpha1, priest.gameObject, 55);
        Assert.Equal(0, priestAi.staggerSustainsLeft);
        Assert.True(priestAi.droppableCross.activeSelf);
    }
}
