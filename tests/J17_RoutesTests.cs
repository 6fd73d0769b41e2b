/*
 * Tests NPC routes and guard sight in the host game. Each test starts with Game, builds objects
 * between BeginScene and EndScene, then steps Engine frames or seconds and polls with RunUntil,
 * which reports whether its condition held within the frame budget. Tests that loop over cases
 * call Engine.Reset after each one so the next Game starts afresh. Covered are walking, lines and
 * pauses at waypoints, visibility by distance and room, guard detection by night, cone, range and
 * walls, the alert countdown to game over, route loop flags, pathfinding with no path, route-swap
 * triggers and world interactions.
 */
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>J17: NPCs walk their routes, say the waypoints' lines, interact, and guards spot the player.</summary>
public class J17_RoutesTests : EngineTest
{
    [Fact]
    public void J17_npc_walks_waypoints_says_lines_pauses_and_interacts()
    {
        // The player stands at (-4, -4), away from the route.
        Game(new Vector3(-4, -4));
        Engine.BeginScene();
        var piano = Add<WorldInteraction_PianoFix>("piano");
        var wpd = Waypoints("route_test", false, Wp(1, 0, 2f, 1f, null, "ID0003"), Wp(1, 1, 1f, 0f, piano.gameObject));
        var npc = Npc("npc", Vector3.zero, wpd);
        var asys = Animated(npc.gameObject, "left", "right", "up", "down", "staticLeft", "staticRight");
        Engine.EndScene();

        // After 20 frames the npc is at x = 0.8, walking right toward its first waypoint at (1,
        // 0).
        Engine.Frames(20);
        Assert.Equal(0.8f, npc.transform.position.x, 2);
        Assert.Equal("right", asys.GetCurrentAnimationName());
        // Reaching index 1 means the first waypoint is done and its line ID0003 is now in
        // DialogOverTime.
        Assert.True(Engine.RunUntil(() => npc.currentWaypoint == 1, 100));
        var dot = npc.GetComponent<DialogOverTime>();
        Assert.Equal(new[] { "ID0003" }, dot.lines);
        Assert.True(DialogMgr.GetInstance().GetIsDialogOpen(npc.gameObject) || dot.IsSpeaking());
        // The position stays the same for half a second, so the npc waits at the first waypoint in
        // its static right pose.
        var at = npc.transform.position;
        Engine.Seconds(0.5f);
        Assert.Equal(at, npc.transform.position);
        Assert.Equal("staticRight", asys.GetCurrentAnimationName());
        // The route ends after the second waypoint, whose interaction sets the piano's isFixing;
        // the npc faces up there, having walked from (1, 0) to (1, 1), and two frames later it is
        // static again.
        Assert.True(Engine.RunUntil(() => !npc.IsInRoute(), 1000));
        Assert.True(piano.isFixing);
        Assert.Equal("up", asys.GetCurrentAnimationName());
        Engine.Frames(2);
        Assert.Equal("staticRight", asys.GetCurrentAnimationName());
        // The index stops at 2, one past the last waypoint, because the route does not loop.
        Assert.Equal(2, npc.currentWaypoint);
        Assert.InRange(npc.transform.position.y, 0.9f, 1f);
        Assert.True(npc.GetComponentInChildren<SpriteRenderer>().enabled);
        // Moved to (8, 0), the npc hides its sprite and turns off its collider on the next frame.
        npc.transform.position = new Vector3(8, 0);
        Engine.Frame();
        Assert.False(npc.GetComponentInChildren<SpriteRenderer>().enabled);
        Assert.False(npc.GetComponent<Collider2D>().enabled);
        npc.transform.position = Vector3.zero;
        // Turning off the Floor1 object makes the npc invisible even back at the origin.
        StaticRoomBinding.GetInstance().transform.Find("Floor1").gameObject.SetActive(false);
        Engine.Frame();
        Assert.False(npc.GetVisible());
        Assert.False(npc.GetComponentInChildren<SpriteRenderer>().enabled);
    }

    /// <summary>A guard standing still, looking right, with its flashlight cone at its feet.</summary>
    static SpotOnSight Guard(Vector3 pos)
    {
        // A null route leaves the guard standing at its position.
        var rt = Npc("guard", pos, null);
        var cone = new GameObject("cone", typeof(SpriteRenderer));
        // The cone is a child at zero local offset, which is what "at its feet" means here.
        cone.transform.SetParent(rt.transform, false);
        var sos = rt.gameObject.AddComponent<SpotOnSight>();
        sos.FlashlightCone = cone;
        sos.detectionLine = "ID0003";
        return sos;
    }

    static SpotOnSight GuardScene(Vector3 playerPos, bool night)
    {
        Game(playerPos);
        Engine.BeginScene();
        var sos = Guard(Vector3.zero);
        Engine.EndScene();
        // The day state is set after EndScene in every case.
        DaynightMgr.GetInstance().currentState = night ? DaynightMgr.DayState.Night : DaynightMgr.DayState.Day;
        return sos;
    }

    [Fact]
    public void Guard_sees_the_player_at_night_within_cone_and_range_and_not_through_a_wall()
    {
        // Cases are position, night and the expected sight: in front and in range at night is
        // seen; the same spot by day is not; 1.5 behind or 2.5 in front is not; 0.3 behind and
        // close is seen.
        foreach (var (pos, night, seen) in new[] { (new Vector3(1.5f, 0.3f), true, true), (new Vector3(1.5f, 0.3f), false, false),
            (new Vector3(-1.5f, 0f), true, false), (new Vector3(2.5f, 0f), true, false), (new Vector3(-0.3f, 0.2f), true, true) })
        {
            var sos = GuardScene(pos, night);
            Engine.Frames(3);
            Assert.True(seen == sos.GetComponent<Confu_Trg_DelayedAlert>().alert, pos + " night " + night);
            Assert.Equal(seen, sos.hasDetected);
            // Each case resets the engine so the next GuardScene starts afresh.
            Engine.Reset();
        }
        var guard = GuardScene(new Vector3(1.5f, 0.3f), true);
        // A wall 0.1 wide and 2 tall at x = 0.8 stands between the guard at the origin and the
        // player at x = 1.5, and blocks the sighting that the first case allows.
        Add<BoxCollider2D>("wall", 0.8f).size = new Vector2(0.1f, 2f);
        Engine.Frames(3);
        Assert.False(guard.hasDetected);
    }

    [Fact]
    public void A_watcher_without_a_route_spots_the_player_at_night()
    {
        Game(new Vector3(1.5f, 0.3f));
        Engine.BeginScene();
        // This watcher is added directly with no route and only a small circle collider, and it
        // still detects the player at night.
        var sos = Add<SpotOnSight>("watcher");
        sos.gameObject.AddComponent<CircleCollider2D>().radius = 0.1f;
        sos.FlashlightCone = Obj("cone", sos.transform);
        sos.FlashlightCone.AddComponent<SpriteRenderer>();
        Engine.EndScene();
        DaynightMgr.GetInstance().currentState = DaynightMgr.DayState.Night;
        Engine.Frames(3);
        Assert.True(sos.hasDetected);
        Assert.True(sos.GetComponent<Confu_Trg_DelayedAlert>().alert);
    }

    [Fact]
    public void Confused_guard_raises_no_alert()
    {
        var sos = GuardScene(new Vector3(1.5f, 0f), false);
        Engine.Frame();
        // The guard is confused by day, before it can see anything; once night comes, three frames
        // raise neither alert nor detection.
        sos.GetComponent<Confu_Trg_DelayedAlert>().Interact(Movement.GetInstance().GetComponent<Confusion>());
        DaynightMgr.GetInstance().currentState = DaynightMgr.DayState.Night;
        Engine.Frames(3);
        Assert.False(sos.GetComponent<Confu_Trg_DelayedAlert>().alert);
        Assert.False(sos.hasDetected);
    }

    [Fact]
    public void Alert_countdown_pauses_in_a_menu_and_ends_in_game_over_unless_cleared()
    {
        var sos = GuardScene(new Vector3(1.5f, 0f), true);
        var alert = sos.GetComponent<Confu_Trg_DelayedAlert>();
        Engine.Frames(2);
        Assert.True(alert.alert);
        var map = Object.FindObjectOfType<MapMgr>();
        // While the map is open, DefaultAlertBustTime plus one second pass without game over;
        // after closing it, game over comes within 500 frames and the alert is reset.
        map.OpenMap();
        Engine.Seconds(CameraFollowing.DefaultAlertBustTime + 1f);
        Assert.False(GameOverMgr.GetInstance().gameOverTriggered);
        map.CloseMenu();
        Assert.True(Engine.RunUntil(() => GameOverMgr.GetInstance().gameOverTriggered, 500));
        Assert.False(alert.alert);

        Engine.Reset();
        sos = GuardScene(new Vector3(1.5f, 0f), true);
        Engine.Frames(2);
        // Clearing the alert two frames after it rises stops the countdown.
        sos.GetComponent<Confu_Trg_DelayedAlert>().ClearAlert();
        Engine.Seconds(CameraFollowing.DefaultAlertBustTime + 1f);
        Assert.False(GameOverMgr.GetInstance().gameOverTriggered);
    }

    [Fact]
    public void Route_loops_only_when_both_flags_say_so()
    {
        // Cases are the npc flag and the route data flag; only true with true keeps the npc in its
        // route.
        foreach (var (npcFlag, dataFlag) in new[] { (true, true), (true, false), (false, true) })
        {
            Game(new Vector3(-4, -4));
            Engine.BeginScene();
            var npc = Npc("npc", Vector3.zero, Waypoints("route_loop", dataFlag, Wp(0.5f, 0, 5f), Wp(0, 0, 5f)));
            npc.loopWaypoints = npcFlag;
            Engine.EndScene();
            // After one second a route that does not loop has ended, while a looping one is still
            // running.
            Engine.Seconds(1f);
            Assert.Equal(npcFlag && dataFlag, npc.IsInRoute());
            Engine.Reset();
        }
    }

    [Fact]
    public void Route_with_pathfinding_and_no_path_still_reaches_its_waypoint()
    {
        // The Hall ends at x = 0 and the Store starts at x = 2, so the npc at (-1, 0) heading for
        // (3, 0) in the Store has no path between rooms.
        Game(new Vector3(-4, -4), () => { Room("Floor1", "Hall", new Vector2(-5, -5), new Vector2(0, 5)); Room("Floor1", "Store", new Vector2(2, -5), new Vector2(5, 5)); });
        Engine.BeginScene();
        var npc = Npc("npc", new Vector3(-1, 0), Waypoints("route_pf", false, Wp(3, 0, 2f)));
        npc.usePathfindingIfAvailable = true;
        Engine.EndScene();
        Engine.Frame();
        // The route still ends within 200 frames; the message shows the position if it does not.
        Assert.True(Engine.RunUntil(() => !npc.IsInRoute(), 200), npc.transform.position.ToString());
    }

    [Fact]
    public void Route_triggers_swap_routes_and_lines_as_they_say()
    {
        Game(new Vector3(-4, -4));
        Engine.BeginScene();
        var first = Waypoints("route_first", false, Wp(2, 0, 1f));
        var second = Waypoints("route_second", false, Wp(-2, 0), Wp(0, 2), Wp(3, 3));
        var npc = Npc("npc", Vector3.zero, first);
        var assign = Add<Trigger_AssignRoute>("assign");
        assign.target = npc; assign.waypoints = second; assign.onlyToIdle = true; assign.setToTheClosestPoint = true;
        var swap = Add<Trigger_SetPendingRouteSwap>("swap");
        swap.target = npc; swap.waypoints = second;
        var done = Obj("done", null, false);
        var whenDown = Add<AssignRouteWhenItemsAreDown>("whenDown");
        whenDown.trg = npc; whenDown.wpd = first; whenDown.itemPlacements = new ItemTrigger_PlaceItem[0];
        whenDown.requireActivated = new[] { done }; whenDown.requireDisabled = new GameObject[0];
        var bump = npc.gameObject.AddComponent<BumpSpeak>();
        bump.enabled = false;
        bump.topics.Add(new BumpSpeak.Topic("normal", new[] { "ID0001" }));
        var switcher = Add<SwitchSpeechLinesIfRoute>("switcher");
        switcher.target = npc; switcher.requiredRoute = second; switcher.resultSpeech = new[] { "ID0003" };
        Engine.EndScene();

        Engine.Frame();
        // The npc is walking its first route, so assign, set to onlyToIdle, changes nothing.
        assign.OnTrigger();
        Assert.Same(first, npc.waypointsContainer);
        swap.OnTrigger();
        // The swap is held while the npc walks and is applied within 300 frames, which clears
        // pending and starts the second route at index 0.
        Engine.Frames(5);
        Assert.Same(first, npc.waypointsContainer);
        Assert.True(Engine.RunUntil(() => npc.waypointsContainer == second, 300));
        Assert.False(swap.pending);
        Assert.Equal(0, npc.currentWaypoint);
        // Once the second route is set, the switcher replaces the npc's "normal" lines with ID0003
        // and then deactivates itself.
        Engine.Frame();
        Assert.Equal(new[] { "ID0003" }, bump.GetTopic("normal").lines);
        Assert.False(switcher.gameObject.activeSelf);

        // The first route has one waypoint, so index 1 is past its end and the npc counts as idle,
        // which lets assign apply.
        npc.SetRoute(first);
        npc.currentWaypoint = 1;
        assign.OnTrigger();
        Assert.Same(second, npc.waypointsContainer);
        // With setToTheClosestPoint, index 1 is chosen by where the npc stands instead of 0; the
        // trigger deactivates itself afterwards.
        Assert.Equal(1, npc.currentWaypoint);
        Assert.False(assign.gameObject.activeSelf);

        // With no item placements and done still inactive, the second route is kept; activating
        // done switches back to the first route and disables whenDown.
        Engine.Frames(2);
        Assert.Same(second, npc.waypointsContainer);
        done.SetActive(true);
        Engine.Frame();
        Assert.Same(first, npc.waypointsContainer);
        Assert.False(whenDown.enabled);
    }

    [Fact]
    public void World_interactions_toggle_lines_and_kill_only_when_rigged()
    {
        Game(new Vector3(-4, -4));
        Engine.BeginScene();
        var toggle = Add<WorldInteraction_ToggleSpeakLines>("toggle");
        toggle.firstLines = new[] { "ID0001" };
        toggle.secondLines = new[] { "ID0002" };
        var stove = Add<WorldInteraction_GeneStove>("stove");
        stove.corpseObject = Obj("corpse", null, false);
        var bread = Add<WorldInteraction_KillByBread>("bread");
        // The route visits the toggle twice, then the stove, the bread and the stove again, at x =
        // 0.5, 1, 1.5, 2 and 2.5.
        var npc = Npc("npc", Vector3.zero, Waypoints("route_chores", false, Wp(0.5f, 0, 5f, 0f, toggle.gameObject), Wp(1, 0, 5f, 0f, toggle.gameObject),
            Wp(1.5f, 0, 5f, 0f, stove.gameObject), Wp(2, 0, 5f, 0f, bread.gameObject), Wp(2.5f, 0, 5f, 0f, stove.gameObject)));
        Engine.EndScene();

        var dot = npc.GetComponent<DialogOverTime>();
        Assert.True(Engine.RunUntil(() => npc.currentWaypoint == 1, 100));
        // At waypoint 1 the toggle gave the first lines, and at waypoint 2 the second lines, after
        // which firstActive is true.
        Assert.Equal(new[] { "ID0001" }, dot.lines);
        Assert.True(Engine.RunUntil(() => npc.currentWaypoint == 2, 500));
        Assert.Equal(new[] { "ID0002" }, dot.lines);
        Assert.True(toggle.firstActive);
        // The unrigged stove and the bread, which has not been triggered, leave the npc alive and
        // the corpse hidden.
        Assert.True(Engine.RunUntil(() => npc.currentWaypoint == 4, 500));
        Assert.True(npc.gameObject.activeSelf);
        Assert.False(stove.corpseObject.activeSelf);

        // Once the stove is rigged, the last waypoint removes the npc and shows the corpse near x
        // = 2.5.
        stove.stoveRigged = true;
        Assert.True(Engine.RunUntil(() => !npc.gameObject.activeSelf, 200));
        Assert.True(stove.corpseObject.activeSelf);
        Assert.InRange(stove.corpseObject.transform.position.x, 2.4f, 2.6f);

        // After its trigger, the bread deactivates any object that interacts with it.
        bread.OnTrigger();
        var eater = new GameObject("eater");
        bread.Interact(eater);
        Assert.False(eater.activeSelf);
    }
}
