using StandIn;
using UnityEngine;
using Xunit;

public class J13_MindControlTests : EngineTest
{
    /// <summary>Picks the controlled NPC, then sends it to the destination: two presses of the power's button.</summary>
    static void Send(PowerWorld w, Component npc, GameObject destination)
    {
        w.Use(KeyCode.Alpha2, npc.gameObject);
        w.Use(KeyCode.Alpha2, destination);
    }

    [Fact]
    public void J13_a_controlled_npc_is_sent_to_its_destination_and_its_effect_runs()
    {
        MindCon_Trg_FireTrigger maid = null;
        MindCon_Trg_JovitaSuicide jovita = null;
        MindCon_Trg_Will will = null;
        MindCon_Trg_Michael michael = null;
        MindCon_Trg_Charles_Final charles = null;
        MindCon_Trg_Charles charlesPuzzle = null;
        MindCon_Trg_JamesSuicide james = null;
        GameObject gun = null;
        WaypointData willRoute = null, michaelRoute = null, charlesRoute = null, walk = null;
        GameObject lamp = PowerWorld.Obj("lamp", null, false), dest = null;
        var w = new PowerWorld(s =>
        {
            dest = PowerWorld.Obj("destination", null, true, 0, 2);
            walk = PowerWorld.Add<WaypointData>("walk");
            willRoute = PowerWorld.Add<WaypointData>("willRoute");
            michaelRoute = PowerWorld.Add<WaypointData>("michaelRoute");
            charlesRoute = PowerWorld.Add<WaypointData>("charlesRoute");
            maid = s.Npc("maid", 1, 0).gameObject.AddComponent<MindCon_Trg_FireTrigger>();
            maid.gameObject.AddComponent<Trigger_ActivateObjects>().objectList = new[] { lamp };
            jovita = s.Npc("jovita", 1, 1).gameObject.AddComponent<MindCon_Trg_JovitaSuicide>();
            jovita.weakMind = true;
            jovita.victim = jovita.gameObject;
            jovita.corpse = PowerWorld.Obj("corpse", null, false);
            will = s.Npc("will", -1, 0).gameObject.AddComponent<MindCon_Trg_Will>();
            will.area = PowerWorld.Add<ItemUseArea>("hall");
            will.area.areas = new[] { new ActivationTrigger.ActTrigger { min = new Vector3(-2, -2), max = new Vector3(2, 2) } };
            will.wpd = willRoute;
            michael = s.Npc("michael", -1, 1).gameObject.AddComponent<MindCon_Trg_Michael>();
            michael.GetComponent<Route>().waypointsContainer = walk;
            michael.requiredWpd = walk;
            michael.wpd = michaelRoute;
            charles = s.Npc("charles", 0, -1).gameObject.AddComponent<MindCon_Trg_Charles_Final>();
            charles.wpd = charlesRoute;
            charlesPuzzle = s.Npc("charlesPuzzle", 1, -1).gameObject.AddComponent<MindCon_Trg_Charles>();
            charlesPuzzle.requiredArea = will.area;
            charlesPuzzle.requiredPlacement = PowerWorld.Add<ItemTrigger_PlaceItem>("nancy");
            charlesPuzzle.requiredPlacement.hasPlaced = true;
            charlesPuzzle.targetRoute = charlesRoute;
            charlesPuzzle.routeUpperLimit = 5;
            james = s.Npc("james", -1, -1).gameObject.AddComponent<MindCon_Trg_JamesSuicide>();
            james.gunPlacement = PowerWorld.Add<ItemTrigger_PlaceItem>("gunTable");
            james.gunPlacement.hasPlaced = true;
            james.victim = james.gameObject;
            james.targetRoute = willRoute;
            gun = PowerWorld.Obj("gun", null, true, 0, -2);
            foreach (var m in new MindCon_Trg_Base[] { maid, jovita, will, michael, charles, charlesPuzzle }) m.requiredDestinationObject = dest;
            james.requiredDestinationObject = gun;
        });

        var mc = w.Player.GetComponent<MindControl>();
        w.Use(KeyCode.Alpha2, maid.gameObject);
        Assert.True(mc.IsPendingForDest());
        Assert.Equal(50f, w.Mana.mana, 0);
        w.Use(KeyCode.Alpha2, dest);
        Assert.False(mc.IsPendingForDest());
        Assert.True(lamp.activeSelf);

        Send(w, jovita, dest);
        Assert.True(jovita.corpse.activeSelf && !jovita.gameObject.activeSelf);
        Send(w, will, dest);
        Assert.Same(willRoute, will.GetComponent<Route>().waypointsContainer);
        Assert.False(will.GetWeakMind());
        Send(w, michael, dest);
        Assert.Same(michaelRoute, michael.GetComponent<Route>().waypointsContainer);
        Send(w, charles, dest);
        Assert.Same(charlesRoute, charles.GetComponent<Route>().waypointsContainer);
        Send(w, charlesPuzzle, dest);
        Assert.Same(charlesRoute, charlesPuzzle.GetComponent<Route>().waypointsContainer);
        Send(w, james, gun);
        Assert.Same(willRoute, james.GetComponent<Route>().waypointsContainer);
        Assert.False(gun.activeSelf);
        Assert.Equal(7, JournalMgr.GetInstance().stats.mindcontrols);
    }

    [Fact]
    public void Mind_control_refuses_when_not_allowed_strong_minds_wrong_destinations_and_lacking_mana()
    {
        MindCon_Trg_FireTrigger maid = null;
        MindCon_Trg_Will will = null;
        GameObject lamp = PowerWorld.Obj("lamp", null, false), dest = null, elsewhere = null;
        var w = new PowerWorld(s =>
        {
            dest = PowerWorld.Obj("destination", null, true, 0, 2);
            elsewhere = PowerWorld.Obj("elsewhere", null, true, 0, -2);
            maid = s.Npc("maid", 1, 0).gameObject.AddComponent<MindCon_Trg_FireTrigger>();
            maid.gameObject.AddComponent<Trigger_ActivateObjects>().objectList = new[] { lamp };
            maid.requiredDestinationObject = dest;
            will = s.Npc("will", -1, 0).gameObject.AddComponent<MindCon_Trg_Will>();
            will.weakminded = false;
        });
        var mc = w.Player.GetComponent<MindControl>();

        mc.allowed = false;
        w.Use(KeyCode.Alpha2, maid.gameObject);
        Assert.False(mc.IsPendingForDest());
        mc.allowed = true;
        w.Use(KeyCode.Alpha2, will.gameObject);
        Assert.False(mc.IsPendingForDest());
        Assert.Equal(100f, w.Mana.mana, 0);

        Send(w, maid, elsewhere);
        Assert.False(mc.IsPendingForDest());
        Assert.False(lamp.activeSelf);

        w.Use(KeyCode.Alpha2, maid.gameObject);
        w.Mana.manaRegenSpeed = 0;
        w.Mana.mana = 10;
        w.Targeting.SetTarget(dest);
        Engine.SetKeys(KeyCode.Alpha2);
        Engine.Frame();
        Engine.SetKeys();
        Engine.Frame();
        Assert.True(mc.IsPendingForDest());
        Assert.False(lamp.activeSelf);
    }

    [Fact]
    public void A_priest_walks_to_the_cross_only_once_his_own_cross_has_dropped()
    {
        MindCon_Trg_LagelSuicide priest = null;
        var w = new PowerWorld(s =>
        {
            priest = s.Npc("Lagel", 2, 0).gameObject.AddComponent<MindCon_Trg_LagelSuicide>();
            var ai = priest.gameObject.AddComponent<PriestAI>();
            ai.enabled = false;
            ai.droppableCross = PowerWorld.Obj("cross", null, false);
            priest.gameObject.AddComponent<NpcAnimationMgr>().enabled = false;
            priest.gameObject.AddComponent<Tel_Target_Lagel>();
            priest.crossObj = PowerWorld.Obj("bigCross", null, true, 3, 0).transform;
            priest.requiredDestinationObject = priest.crossObj.gameObject;
        });

        Send(w, priest, priest.crossObj.gameObject);
        Assert.Equal(5, priest.jabsRequiredLeft);
        for (int i = 0; i < 5; i++) w.Use(KeyCode.Alpha1, priest.gameObject, 55);
        Send(w, priest, priest.crossObj.gameObject);
        Assert.Equal(4, priest.jabsRequiredLeft);
    }
}
