/*
 * Tests mind control on key Alpha2 through PowerWorld. The first press on an NPC picks it and
 * leaves the power waiting for a destination. The second press on a destination runs that NPC's
 * MindCon trigger when the destination is its requiredDestinationObject. Send wraps the two
 * presses, and Maid builds an NPC whose trigger turns on a lamp, so a lit lamp shows the effect
 * ran. The tests cover effects, route-changing triggers, each refusal case, and the priest, who
 * needs his cross dropped by telekinesis first.
 */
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

    /// <summary>A maid whose trigger turns the lamp on once she is sent to the destination.</summary>
    static MindCon_Trg_FireTrigger Maid(GameObject lamp, GameObject dest)
    {
        var maid = Npc("maid", new Vector3(1, 0)).gameObject.AddComponent<MindCon_Trg_FireTrigger>();
        maid.gameObject.AddComponent<Trigger_ActivateObjects>().objectList = new[] { lamp };
        // The second press of Send must hit this object for the lamp to turn on.
        maid.requiredDestinationObject = dest;
        return maid;
    }

    [Fact]
    public void J13_a_controlled_npc_is_sent_to_its_destination_and_its_effect_runs()
    {
        var w = new PowerWorld();
        var lamp = Obj("lamp", null, false);
        var dest = Obj("destination", null, true, 0, 2);
        var maid = Maid(lamp, dest);
        var jovita = Npc("jovita", new Vector3(1, 1)).gameObject.AddComponent<MindCon_Trg_JovitaSuicide>();
        jovita.weakMind = true;
        jovita.victim = jovita.gameObject;
        jovita.corpse = Obj("corpse", null, false);
        jovita.requiredDestinationObject = dest;

        var mc = w.Player.GetComponent<MindControl>();
        // Picking the maid leaves the power pending, with mana at 50 when compared to zero decimal
        // places.
        w.Use(KeyCode.Alpha2, maid.gameObject);
        Assert.True(mc.IsPendingForDest());
        Assert.Equal(50f, w.Mana.mana, 0);
        // Sending to the right destination clears the pending state and runs the maid's trigger,
        // which turns the lamp on.
        w.Use(KeyCode.Alpha2, dest);
        Assert.False(mc.IsPendingForDest());
        Assert.True(lamp.activeSelf);
        // Jovita is her own victim, so afterwards her corpse is active and she is not. Each
        // completed send adds to mindcontrols, giving 2.
        Send(w, jovita, dest);
        Assert.True(jovita.corpse.activeSelf && !jovita.gameObject.activeSelf);
        Assert.Equal(2, JournalMgr.GetInstance().stats.mindcontrols);
    }

    [Fact]
    public void Each_route_target_sends_its_npc_on_its_new_route_where_its_conditions_hold()
    {
        var w = new PowerWorld();
        Engine.BeginScene();
        var dest = Obj("destination", null, true, 0, 2);
        var walk = Add<WaypointData>("walk");
        var willRoute = Add<WaypointData>("willRoute");
        var michaelRoute = Add<WaypointData>("michaelRoute");
        var charlesRoute = Add<WaypointData>("charlesRoute");
        // Will is inside the hall area, which spans -2 to 2. Michael's current route equals his
        // requiredWpd. The puzzle Charles needs Will's area and a placed item. James needs his gun
        // placement marked placed and is sent to the gun, not to dest.
        var will = Npc("will", new Vector3(-1, 0)).gameObject.AddComponent<MindCon_Trg_Will>();
        will.area = Add<ItemUseArea>("hall");
        will.area.areas = new[] { new ActivationTrigger.ActTrigger { min = new Vector3(-2, -2), max = new Vector3(2, 2) } };
        will.wpd = willRoute;
        var michael = Npc("michael", new Vector3(-1, 1)).gameObject.AddComponent<MindCon_Trg_Michael>();
        michael.GetComponent<Route>().waypointsContainer = walk;
        michael.requiredWpd = walk;
        michael.wpd = michaelRoute;
        var charles = Npc("charles", new Vector3(0, -1)).gameObject.AddComponent<MindCon_Trg_Charles_Final>();
        charles.wpd = charlesRoute;
        var charlesPuzzle = Npc("charlesPuzzle", new Vector3(1, -1)).gameObject.AddComponent<MindCon_Trg_Charles>();
        charlesPuzzle.requiredArea = will.area;
        charlesPuzzle.requiredPlacement = Add<ItemTrigger_PlaceItem>("nancy");
        charlesPuzzle.requiredPlacement.hasPlaced = true;
        charlesPuzzle.targetRoute = charlesRoute;
        charlesPuzzle.routeUpperLimit = 5;
        var james = Npc("james", new Vector3(-1, -1)).gameObject.AddComponent<MindCon_Trg_JamesSuicide>();
        james.gunPlacement = Add<ItemTrigger_PlaceItem>("gunTable");
        james.gunPlacement.hasPlaced = true;
        james.victim = james.gameObject;
        james.targetRoute = willRoute;
        var gun = Obj("gun", null, true, 0, -2);
        foreach (var m in new MindCon_Trg_Base[] { will, michael, charles, charlesPuzzle }) m.requiredDestinationObject = dest;
        james.requiredDestinationObject = gun;
        Engine.EndScene();

        Send(w, will, dest);
        // Each trigger replaces its NPC's Route waypointsContainer with the route set above. Will
        // also reports himself as no longer weak-minded.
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
        // Sending James to the gun leaves the gun object inactive.
        Assert.False(gun.activeSelf);
    }

    [Fact]
    public void Mind_control_refuses_when_not_allowed_strong_minds_wrong_destinations_and_lacking_mana()
    {
        var w = new PowerWorld();
        Engine.BeginScene();
        var lamp = Obj("lamp", null, false);
        var dest = Obj("destination", null, true, 0, 2);
        var elsewhere = Obj("elsewhere", null, true, 0, -2);
        var maid = Maid(lamp, dest);
        var will = Npc("will", new Vector3(-1, 0)).gameObject.AddComponent<MindCon_Trg_Will>();
        will.weakminded = false;
        Engine.EndScene();
        var mc = w.Player.GetComponent<MindControl>();

        // With allowed false, picking the maid does not start a pending control.
        mc.allowed = false;
        w.Use(KeyCode.Alpha2, maid.gameObject);
        Assert.False(mc.IsPendingForDest());
        mc.allowed = true;
        // Will is not weak-minded, so he cannot be picked and mana is still at the full 100.
        w.Use(KeyCode.Alpha2, will.gameObject);
        Assert.False(mc.IsPendingForDest());
        Assert.Equal(100f, w.Mana.mana, 0);

        // A destination other than the maid's required one clears the pending state but leaves the
        // lamp off.
        Send(w, maid, elsewhere);
        Assert.False(mc.IsPendingForDest());
        Assert.False(lamp.activeSelf);

        // The maid is picked again first. With 10 mana and no regeneration, one Alpha2 press on
        // dest leaves the control pending and the lamp off.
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
        var w = new PowerWorld();
        Engine.BeginScene();
        var priest = Npc("Lagel", new Vector3(2, 0)).gameObject.AddComponent<MindCon_Trg_LagelSuicide>();
        var ai = priest.gameObject.AddComponent<PriestAI>();
        ai.enabled = false;
        ai.droppableCross = Obj("cross", null, false);
        priest.gameObject.AddComponent<NpcAnimationMgr>().enabled = false;
        priest.gameObject.AddComponent<Tel_Target_Lagel>();
        priest.crossObj = Obj("bigCross", null, true, 3, 0).transform;
        priest.requiredDestinationObject = priest.crossObj.gameObject;
        Engine.EndScene();

        // With his cross still held, the first send leaves jabsRequiredLeft at 5. Five telekinesis
        // uses then drop the cross, as in the telekinesis tests, and the next send lowers the
        // count to 4.
        Send(w, priest, priest.crossObj.gameObject);
        Assert.Equal(5, priest.jabsRequiredLeft);
        for (int i = 0; i < 5; i++) w.Use(KeyCode.Alpha1, priest.gameObject, 55);
        Send(w, priest, priest.crossObj.gameObject);
        Assert.Equal(4, priest.jabsRequiredLeft);
    }
}
