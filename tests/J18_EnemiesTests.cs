/*
 * Tests of the enemy AIs and of the scene parts that drive the health bar. The Priest and Charles
 * builders assemble an NPC with a rigidbody, named animations and the objects its AI reads, and
 * keep templates under an inactive "prefabs" object, so only spawned copies are active and found
 * by FindObjectsOfType. The tests step frames and check positions, animation overrides, clouds,
 * health values and which objects switch on or off. Where a test needs a chain of states, it polls
 * with RunUntil and sometimes resets game over by hand so the AI can go on.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>J18: the priests, Charles and Wayne chase, attack, are stunned and hurt, with the health bar.</summary>
public class J18_EnemiesTests : EngineTest
{
    static PriestAI Priest(Vector3 pos)
    {
        var go = Obj("priest", null, true, pos.x, pos.y);
        go.AddComponent<Rigidbody2D>();
        // Pathfinding gets two nav points at (-4, 4) and (4, -4).
        go.AddComponent<Pathfinding>().navPointContainer = Add<NavigationData>("nav");
        go.GetComponent<Pathfinding>().navPointContainer.points = new[] { new Vector3(-4, 4), new Vector3(4, -4) };
        Animated(go, "left", "right", "up", "down", "staticLeft", "staticRight", "fallLeft", "fallRight", "attack", "attackLeft");
        var ai = go.AddComponent<PriestAI>();
        // The cross starts inactive and is shown at the priest's position once he staggers.
        ai.droppableCross = Obj("cross", null, false);
        // The note template sits under an inactive parent, so it stays inactive and only the
        // thrown copies move.
        ai.Note = Obj("note", Obj("prefabs", null, false).transform);
        ai.Note.AddComponent<NoteProjectileMovement>();
        return ai;
    }

    [Fact]
    public void J18_priest_chases_throws_notes_and_staggers_wayne_is_stunned_and_hurt_on_the_bar()
    {
        // The player starts at (3, 0), and two turned crosses let Alpha4 be used on Wayne later.
        var player = Game(new Vector3(3, 0), () => PowerWorld.Crosses(true, true));
        Engine.BeginScene();
        var priest = Priest(Vector3.zero);
        // The route loops between (-1, 0) and (-3, 0).
        var wayne = Npc("wayne", new Vector3(-3, 0), Waypoints("route_wayne", true, Wp(-1, 0), Wp(-3, 0)));
        var ai = wayne.gameObject.AddComponent<WayneAI>();
        var trg = wayne.gameObject.AddComponent<Combustion_Trg_Wayne>();
        trg.hpBar = HealthBarSys.GetInstance();
        Engine.EndScene();

        Engine.Seconds(0.5f);
        // The priest walks from the origin toward the player and is at about x = 1 after half a
        // second.
        Assert.InRange(priest.transform.position.x, 0.9f, 1.1f);
        Assert.True(Engine.RunUntil(() => Object.FindObjectsOfType<NoteProjectileMovement>().Length > 0, 200));
        var note = Object.FindObjectsOfType<NoteProjectileMovement>()[0];
        // The thrown note targets the player; the priest then stands still for a second while the
        // note moves right toward him.
        Assert.Equal(player.transform, note.target);
        float noteX = note.transform.position.x;
        Engine.Frame();
        var at = priest.transform.position;
        Engine.Seconds(1f);
        Assert.Equal(at, priest.transform.position);
        Assert.True(note.transform.position.x > noteX);

        // Five staggers to the left give the fallLeft override and drop the cross where the priest
        // stands; after 1.5 seconds he is more than 0.5 left of it.
        for (int i = 0; i < 5; i++) priest.StaggerBack(Vector3.left);
        Assert.Equal("fallLeft", priest.GetComponent<NpcAnimationMgr>().overrideAnimation);
        Assert.True(priest.droppableCross.activeSelf);
        Assert.Equal(priest.transform.position, priest.droppableCross.transform.position);
        Engine.Seconds(1.5f);
        Assert.True(priest.transform.position.x < priest.droppableCross.transform.position.x - 0.5f);

        var color = wayne.GetComponentInChildren<SpriteRenderer>().color;
        PowerMgr.GetInstance().mana = PowerMgr.GetInstance().maxMana;
        player.GetComponent<TargetingMgr>().SetTarget(wayne.gameObject);
        Press(KeyCode.Alpha4);
        // The hit shows on the bar within 200 frames: Wayne stands still for three frames, is
        // tinted and drops to 67, so one hit takes 33.
        Assert.True(Engine.RunUntil(() => trg.hpBar.Health < 100f, 200));
        var wayneAt = wayne.transform.position;
        Engine.Frames(3);
        Assert.Equal(wayneAt, wayne.transform.position);
        Assert.NotEqual(color, wayne.GetComponentInChildren<SpriteRenderer>().color);
        Assert.Equal(67f, trg.hpBar.Health);
        // After 2.5 seconds he walks again and his colour is back.
        Engine.Seconds(2.5f);
        Assert.NotEqual(wayneAt, wayne.transform.position);
        Assert.Equal(color, wayne.GetComponentInChildren<SpriteRenderer>().color);
    }

    static CharlesAI Charles(Vector3 pos)
    {
        // A looping route with one waypoint at Charles's own position.
        var rt = Npc("charles", pos, Waypoints("route_charles", true, Wp(pos.x, pos.y)));
        rt.gameObject.AddComponent<Rigidbody2D>();
        Animated(rt.gameObject, "staticRight", "hitLeft", "hitRight");
        var ai = rt.gameObject.AddComponent<CharlesAI>();
        ai.splashPref = Obj("cloud", Obj("prefabs", null, false).transform).transform;
        // The splash template gets a trigger collider and CloudArea, and stays inactive under the
        // prefabs parent.
        ai.splashPref.gameObject.AddComponent<CircleCollider2D>().isTrigger = true;
        ai.splashPref.gameObject.AddComponent<CloudArea>();
        // Four chandeliers and the die target start inactive; the tests activate them to move
        // Charles between states.
        ai.Chandeliers = Enumerable.Range(0, 4).Select(i => Obj("chandelier" + i, null, false)).ToArray();
        ai.DieTarget = Obj("dieTarget", null, false);
        return ai;
    }

    [Fact]
    public void Clouds_drift_show_the_cloud_face_and_end_on_their_timer_or_when_removed()
    {
        var player = Game(new Vector3(3, 0));
        Engine.BeginScene();
        var charles = Charles(Vector3.zero);
        Engine.EndScene();
        Engine.Frame();
        // The first cloud has a last argument of 2 and is gone after 2.1 seconds; the second, sent
        // to the player's position with 0, stays.
        charles.SpawnSingleSplash(0, 5, new Vector3(0.4f, 0.25f), 0.1f, Vector3.zero, 2f);
        charles.SpawnSingleSplash(1, 5, new Vector3(0.4f, 0.25f), 0.1f, player.transform.position, 0f);
        var timed = charles.cloudList[0].GetComponent<CloudArea>();
        var lasting = charles.cloudList[1];
        Assert.Equal(new Vector3(0f, 0.5f), timed.targetPos);
        Engine.Seconds(2.1f);
        Assert.False(timed);
        // When the timed cloud has gone the cloud face is off; it comes on within 100 frames, with
        // the lasting cloud then within 0.2 of the player.
        Assert.False(Movement.GetInstance().CloudFace.activeSelf);
        Assert.True(Engine.RunUntil(() => Movement.GetInstance().CloudFace.activeSelf, 100));
        Assert.True((lasting.transform.position - player.transform.position).magnitude < 0.2f);
        // 1.1 seconds later the face is off again although the cloud remains, until
        // Trigger_RemoveClouds removes it within 2.1 seconds.
        Engine.Seconds(1.1f);
        Assert.False(Movement.GetInstance().CloudFace.activeSelf);
        Assert.True(lasting);
        Add<Trigger_RemoveClouds>("remover").OnTrigger();
        Engine.Seconds(2.1f);
        Assert.False(lasting);
    }

    [Fact]
    public void Charles_pushes_away_each_near_cloud_even_after_a_gone_one()
    {
        Game(new Vector3(3, 0));
        Engine.BeginScene();
        var charles = Charles(Vector3.zero);
        Engine.EndScene();
        charles.mystate = CharlesAI.MainStates.ExtinquishRoom;
        charles.SpawnSingleSplash(0, 5, new Vector3(0.2f, 0f), 0.1f, new Vector3(0.2f, 0f), 0f);
        charles.SpawnSingleSplash(0, 5, new Vector3(0.2f, 0f), 0.1f, new Vector3(0.2f, 0f), 0f);
        // Destroying the first cloud leaves a destroyed entry in cloudList ahead of the live one.
        Object.Destroy(charles.cloudList[0]);
        Engine.Frame();
        var near = charles.cloudList.Last().GetComponent<CloudArea>();
        // The private removeClouds field is set through reflection, and a stun is added so the
        // next frame pushes the clouds.
        typeof(CharlesAI).GetField("removeClouds", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(charles, true);
        charles.AddStun(10f);
        Engine.Frame();
        // The last cloud's target moves past x = 0.2, so the push goes on after the destroyed
        // entry.
        Assert.True(near.targetPos.x > 0.2f);
    }

    [Fact]
    public void Shooting_fight_and_health_parts_drive_the_health_bar()
    {
        var player = Game(new Vector3(3, 0));
        Engine.BeginScene();
        var prefabs = Obj("prefabs", null, false);
        // Bullet and note templates sit under the inactive prefabs parent, so only spawned copies
        // are counted by shots.
        var bullet = new GameObject("bullet", typeof(ObjectMovementSys));
        bullet.transform.SetParent(prefabs.transform, false);
        var terrence = Add<SpawnBullets>("terrence");
        terrence.spawnableobject = bullet;
        terrence.target = player;
        terrence.extraMessagetarget = new GameObject("extra");
        terrence.allowShooting = true;
        var hit = Add<Trigger_RemoveEnemyHealth>("hit");
        hit.bulletscript = terrence.gameObject;
        var door = new GameObject("door");
        var blocker = Obj("blocker", null, false);
        var detect = Add<DetectHealthAndActivateObject>("detect");
        // The door needs health down to 50 and at least one disabled object among the inactive
        // blocker; the gate needs only the health.
        detect.health = 50; detect.targetObject = door; detect.requireAtLeastOneDisabled = new[] { blocker };
        var gate = new GameObject("gate");
        var ungated = Add<DetectHealthAndActivateObject>("ungated");
        ungated.health = 50; ungated.targetObject = gate;
        var notes = Add<SpawnNotes>("organ");
        notes.spawnableobject = new GameObject("note", typeof(ObjectMovementSys));
        notes.spawnableobject.transform.SetParent(prefabs.transform, false);
        notes.target = player;
        Engine.EndScene();

        var bar = HealthBarSys.GetInstance();
        Engine.Seconds(1.5f);
        Assert.False(door.activeSelf || gate.activeSelf);
        int shots(string name) => Object.FindObjectsOfType<ObjectMovementSys>().Count(o => o.gameObject.name.StartsWith(name));
        Assert.Equal(0, shots("bullet"));
        // At full health no bullet is fired, while the organ has sent three or four notes in 1.5
        // seconds.
        Assert.InRange(shots("note"), 3, 4);
        // Two hits bring the bar to 50, which opens both door and gate and lets exactly one bullet
        // fly at the player.
        hit.OnTrigger();
        hit.OnTrigger();
        Engine.Seconds(1.5f);
        Assert.Equal(50f, bar.Health);
        Assert.True(bar.gameObject.activeSelf);
        Assert.True(door.activeSelf && gate.activeSelf);
        Assert.Equal(1, shots("bullet"));
        Assert.Contains(Object.FindObjectsOfType<ObjectMovementSys>(), o => o.target == player.transform && o.gameObject.name.StartsWith("bullet"));
        // Two more hits reach 0, and no further bullet appears in three seconds.
        hit.OnTrigger();
        hit.OnTrigger();
        Engine.Frame();
        Assert.Equal(0f, bar.Health);
        Engine.Seconds(3f);
        Assert.Equal(1, shots("bullet"));

        var set = Add<SetHealth>("set");
        // SetHealth brings the bar back to 100, and turning off the shooter hides the bar.
        set.OnTrigger();
        Assert.Equal(100f, bar.Health);
        terrence.gameObject.SetActive(false);
        Assert.False(bar.gameObject.activeSelf);
    }

    [Fact]
    public void Route_left_shows_as_health_and_dead_priests_open_the_way_when_the_player_enters()
    {
        var player = Game(new Vector3(3, 0));
        Engine.BeginScene();
        // The route runs from (0, 0) to (3, 4), length 5, then to (3, 10), length 6, so 11 in all
        // is the bar's maximum.
        var runner = Npc("runner", Vector3.zero, Waypoints("route_run", false, Wp(3, 4, 5f), Wp(3, 10, 5f)));
        runner.gameObject.AddComponent<ShowRouteDurationAsHealth>();
        var priests = new[] { new GameObject("priest1"), new GameObject("priest2") };
        var check = new GameObject("check");
        // The area spans x and y from -1 to 1 around the origin, where the player is moved below.
        check.AddComponent<ItemUseArea>().areas = new[] { new ActivationTrigger.ActTrigger { min = new Vector3(-1, 1), max = new Vector3(1, -1) } };
        var cpd = check.AddComponent<CheckPriestsDead>();
        cpd.priest1 = priests[0]; cpd.priest2 = priests[1];
        cpd.father = new GameObject("father"); cpd.blockage = new GameObject("blockage"); cpd.pillarTrg = new GameObject("pillar");
        foreach (var g in new[] { cpd.father, cpd.blockage, cpd.pillarTrg }) g.SetActive(false);
        Engine.EndScene();

        var bar = HealthBarSys.GetInstance();
        Assert.Equal(11f, bar.maxHealth, 3);
        Engine.Frames(10);
        Assert.True(bar.gameObject.activeSelf);
        // After 10 frames about 10 remains, and the bar hides once the route is done.
        Assert.InRange(bar.Health, 9.5f, 10.5f);
        Assert.True(Engine.RunUntil(() => !runner.IsInRoute(), 300));
        Engine.Frame();
        Assert.False(bar.gameObject.activeSelf);

        priests[0].SetActive(false);
        player.transform.position = Vector3.zero;
        Engine.Frame();
        // With one priest still active nothing opens; once both are inactive father, blockage and
        // pillar turn on and the check object turns itself off.
        Assert.False(cpd.father.activeSelf);
        priests[1].SetActive(false);
        Engine.Frame();
        Assert.True(cpd.father.activeSelf && cpd.blockage.activeSelf && cpd.pillarTrg.activeSelf);
        Assert.False(check.activeSelf);
    }

    [Fact]
    public void Charles_cleans_his_route_hits_the_player_returns_and_goes_to_die()
    {
        var player = Game(new Vector3(3, 0));
        Engine.BeginScene();
        var charles = Charles(Vector3.zero);
        // A one-waypoint route at (1, 0) replaces the builder's route before the scene ends.
        charles.GetComponent<Route>().waypointsContainer = Waypoints("route_clean", false, Wp(1, 0, 1f, 0.5f));
        charles.EndObject = Obj("end", null, false);
        Engine.EndScene();

        Engine.Seconds(1.1f);
        Assert.Equal(CharlesAI.MainStates.ExtinquishRoom, charles.mystate);
        Assert.True(Engine.RunUntil(() => charles.cloudList.Count > 0, 200));
        // Five clouds are spawned along the route.
        Assert.Equal(5, charles.cloudList.Count);
        // Lighting the first chandelier moves Charles to DoLuciusHits, where one hit on the player
        // ends in game over with the death animation.
        charles.Chandeliers[0].SetActive(true);
        Assert.True(Engine.RunUntil(() => charles.mystate == CharlesAI.MainStates.DoLuciusHits, 300));
        Assert.True(Engine.RunUntil(() => charles.hitList.Count == 1, 300));
        Assert.True(Engine.RunUntil(() => GameOverMgr.GetInstance().gameOverTriggered, 200));
        Assert.Equal("death", player.GetComponent<avatarAnimationMgr>().overrideAnimation);
        // Game over is reset by hand so Charles goes on to ReturnToStart.
        GameOverMgr.GetInstance().gameOverTriggered = false;
        Assert.True(Engine.RunUntil(() => charles.mystate == CharlesAI.MainStates.ReturnToStart, 300));

        // Activating the die target at (-2, 0) sends Charles there; he is deactivated within 600
        // frames and the end object is on.
        charles.DieTarget.transform.position = new Vector3(-2, 0);
        charles.DieTarget.SetActive(true);
        Assert.True(Engine.RunUntil(() => !charles.gameObject.activeSelf, 600), charles.mystate + " " + charles.transform.position);
        Assert.True(charles.EndObject.activeSelf);
    }
}
