/*
 * Tests player and NPC movement: key walking and its animation, assisted walks with an arrival
 * callback and their cancelling by keys, tricycle speed, the NPC's choice of navigation point, and
 * freezing. PlayerPathfinder paths must stay inside room rectangles and go round colliders. Rooms
 * are built through Room on Floor1, and a couple of frames run before paths are asked for.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

public class J08_WalkingTests : EngineTest
{
    /// <summary>The host's game scene with an L of two rooms on Floor1, the player in its corner.</summary>
    static void LShape()
    {
        // Corridor runs from the origin to (4,1) and Hall from the origin to (1,4), so the player
        // at (0.5, 0.5) stands where both overlap.
        Game(new Vector3(0.5f, 0.5f), () => { Room("Floor1", "Corridor", new Vector2(0, 0), new Vector2(4, 1)); Room("Floor1", "Hall", new Vector2(0, 0), new Vector2(1, 4)); });
        Engine.Frames(2);
    }

    [Fact]
    public void J08_keys_walk_assisted_walk_arrives_and_the_tricycle_rides_faster()
    {
        var p = Game();
        var asys = p.GetComponentInChildren<AnimationSystem>();
        // Ten frames of D move the player 0.6 units right, 0.06 per frame, and select the right
        // animation.
        Engine.SetKeys(KeyCode.D);
        Engine.Frames(10);
        Assert.Equal(0.6f, p.transform.position.x, 3);
        Assert.Equal("right", asys.GetCurrentAnimationName());

        Engine.SetKeys();
        bool arrived = false;
        // Arrival fires the callback and sets pathfindMode back to None.
        Movement.GetInstance().SetPathfindDestination(new Vector3(-2, 2), Movement.PathfindMode.Normal, () => arrived = true);
        Assert.True(Engine.RunUntil(() => arrived, 200));
        Assert.True((p.transform.position - new Vector3(-2, 2)).magnitude < 0.2f);
        Assert.Equal(Movement.PathfindMode.None, Movement.GetInstance().pathfindMode);

        // This callback would set arrived to false, so arrived still true proves that pressing S
        // ends the walk without calling it, and S then moves the player down.
        Movement.GetInstance().SetPathfindDestination(new Vector3(3, 3), Movement.PathfindMode.Normal, () => arrived = false);
        Engine.Frames(3);
        Engine.SetKeys(KeyCode.S);
        Engine.Frames(40);
        Assert.True(arrived);
        Assert.True(p.transform.position.y < 0f);

        var mov = Movement.GetInstance();
        mov.tricycleSceneObject = new GameObject("tricycle");
        Engine.SetKeys();
        // StartTricycle hides the scene tricycle; ten frames of A move 1.2 units, twice the
        // walking 0.6, and R drops the tricycle at the player's position.
        mov.StartTricycle();
        Assert.False(mov.tricycleSceneObject.activeSelf);
        float x = p.transform.position.x;
        Engine.SetKeys(KeyCode.A);
        Engine.Frames(10);
        Assert.Equal(x - 1.2f, p.transform.position.x, 3);
        Engine.SetKeys(KeyCode.R);
        Engine.Frames(2);
        Assert.False(mov.isUsingTricycle);
        Assert.True(mov.tricycleSceneObject.activeSelf);
        Assert.Equal(p.transform.position, mov.tricycleSceneObject.transform.position);
    }

    [Fact]
    public void NPC_pathfinding_heads_for_the_nearest_waypoint_then_the_goal_round_a_wall_by_a_waypoint_that_sees_it_and_stands_when_none_does()
    {
        // Only a SavingManager and the NPC are in the scene; its navigation points are (2,0) and
        // (6,6).
        Engine.BeginScene();
        Scenes.AddSavingManager(new GameObject("SavingManager"));
        var pf = Add<Pathfinding>("priest");
        pf.navType = Pathfinding.NavigationType.Pathfinding;
        pf.navPointContainer = Add<NavigationData>("nav");
        pf.navPointContainer.points = new[] { new Vector3(2, 0), new Vector3(6, 6) };
        Engine.EndScene();
        Engine.Frame();
        // In Pathfinding mode the NPC first heads for the nearest point, (2,0); from 1.8 it goes
        // straight for the goal, as Simple mode also does.
        Assert.Equal(new Vector3(2, 0), pf.NavigateTowards(new Vector3(10, 0)));
        pf.transform.position = new Vector3(1.8f, 0);
        Assert.Equal(new Vector3(10, 0), pf.NavigateTowards(new Vector3(10, 0)));
        pf.navType = Pathfinding.NavigationType.Simple;
        Assert.Equal(new Vector3(10, 0), pf.NavigateTowards(new Vector3(10, 0)));
        pf.navLayer = 1;
        // A wall at x 5, four units tall, cuts the straight line, so the NPC picks (6,6), a point
        // that can see the goal.
        Add<BoxCollider2D>("wall", 5).size = new Vector2(1, 4);
        Assert.Equal(new Vector3(6, 6), pf.NavigateTowards(new Vector3(10, 0)));
        pf.navType = Pathfinding.NavigationType.Pathfinding;
        Assert.Equal(new Vector3(2, 0), pf.NavigateTowards(new Vector3(10, -1.5f)));
        // A goal at (5,0) lies inside the wall, so the NPC stands where it is, and asking again
        // gives the same answer.
        Assert.Equal(pf.transform.position, pf.NavigateTowards(new Vector3(5, 0)));
        Assert.Equal(pf.transform.position, pf.NavigateTowards(new Vector3(5, 0)));
    }

    [Fact]
    public void The_world_freezes_the_player_while_a_menu_a_fullscreen_message_or_a_ban_holds()
    {
        var p = Game();
        // Each hold freezes the player while on: inventory open, a fullscreen message shown,
        // Movement.allowed off; once released, W must move it up again.
        var holds = new System.Action<bool>[]
        {
            on => Inventory.GetInstance().invActive = on,
            on => { if (on) MessageMgr.GetInstance().AddMessage(new MessageMgr.Message("x", MessageMgr.MessageType.Fullscreen)); else MessageMgr.GetInstance().msgHostFullscreen.gameObject.SetActive(false); },
            on => Movement.GetInstance().allowed = !on,
        };
        Engine.SetKeys(KeyCode.W);
        foreach (var hold in holds)
        {
            hold(true);
            // Two frames pass before the position is taken so the freeze is in effect.
            Engine.Frames(2);
            var at = p.transform.position;
            Engine.Frames(5);
            Assert.Equal(at, p.transform.position);
            hold(false);
            Engine.Frames(5);
            Assert.True(p.transform.position.y > at.y);
        }
    }

    [Fact]
    public void Paths_go_around_cells_outside_the_rooms_and_never_jump_a_row_end()
    {
        LShape();
        var pf = PlayerPathfinder.GetInstance();
        // Corner filtering is off so every node of the path is checked to lie inside one of the
        // two rooms.
        pf.filterPathCorners = false;
        var path = pf.EasyGenPath(new Vector3(0.5f, 3.5f), new Vector3(3.5f, 0.5f));
        Assert.Equal(new Vector3(3.5f, 0.5f), path.Last());
        var rooms = Object.FindObjectsOfType<ActivationTrigger>();
        Assert.Equal(2, rooms.Length);
        Assert.All(path, n => Assert.Contains(rooms, r => r.CheckInside(n)));

        // The cell at (3,3) is in neither room, so no path reaches it.
        Assert.Empty(pf.GeneratePath(pf.GetClosestNode(new Vector2(0.5f, 0.5f)), pf.GetClosestNode(new Vector2(3f, 3f))));

        path = pf.EasyGenPath(new Vector3(3.5f, 0.5f), new Vector3(0f, 1.5f));
        // Each step under 0.75 units means the path never jumps from the end of one grid row to
        // the start of the next.
        for (int i = 1; i < path.Count; i++) Assert.True((path[i] - path[i - 1]).magnitude < 0.75f);
    }

    [Fact]
    public void A_room_of_two_rectangles_is_walked_through_both()
    {
        Game(new Vector3(0.5f, 0.5f), () =>
        {
            Room("Floor1", "Hall", new Vector2(0, 0), new Vector2(4, 1));
            var hall = Object.FindObjectOfType<StaticRoomBinding>().transform.Find("Floor1/Hall").GetComponent<ActivationTrigger>();
            // A second rectangle between (0,4) and (1,0) is added to the hall's triggers, making
            // one L-shaped room the path must cross.
            hall.triggers = new[] { hall.triggers[0], new ActivationTrigger.ActTrigger { min = new Vector3(0, 4), max = new Vector3(1, 0) } };
        });
        Engine.Frames(2);
        var path = PlayerPathfinder.GetInstance().EasyGenPath(new Vector3(0.5f, 3.5f), new Vector3(3.5f, 0.5f));
        Assert.Equal(new Vector3(0.5f, 3.5f), path.First());
        Assert.Equal(new Vector3(3.5f, 0.5f), path.Last());
    }

    [Fact]
    public void The_assisted_walk_goes_round_an_obstacle_in_either_filtering_and_to_the_free_spot_nearest_a_point_deep_in_it()
    {
        // The cupboard at (3,2) is 1 by 3 units, so through watches for the player within 0.5 and
        // 1.5 units of its centre.
        var p = Game(new Vector3(1, 2), () => { Room("Floor1", "Hall", new Vector2(0, 0), new Vector2(6, 4)); Add<BoxCollider2D>("cupboard", 3, 2).size = new Vector2(1, 3); });
        foreach (var (mode, from, to) in new[] { (PlayerPathfinder.FilteringMode.v2, new Vector3(1, 2), new Vector3(5, 2)), (PlayerPathfinder.FilteringMode.v1, new Vector3(0.5f, 1), new Vector3(4, 0.5f)) })
        {
            PlayerPathfinder.GetInstance().routeFiltering = mode;
            p.transform.position = from;
            bool arrived = false, through = false;
            Movement.GetInstance().SetPathfindDestination(to, Movement.PathfindMode.Normal, () => arrived = true);
            Assert.True(Engine.RunUntil(() => { var d = p.transform.position - new Vector3(3, 2); through |= Mathf.Abs(d.x) < 0.5f && Mathf.Abs(d.y) < 1.5f; return arrived; }, 400));
            Assert.False(through, mode.ToString());
        }
        bool beside = false;
        // ItemUse to a point deep in the cupboard ends beside it, about one unit from its centre
        // in x.
        Movement.GetInstance().SetPathfindDestination(new Vector3(3, 2), Movement.PathfindMode.ItemUse, () => beside = true);
        Assert.True(Engine.RunUntil(() => beside, 400));
        Assert.InRange(Mathf.Abs(p.transform.position.x - 3), 0.9f, 1.1f);
    }

    [Fact]
    public void A_walk_with_no_path_leaves_later_walks_free()
    {
        // A two-unit wall at x 2 cuts the one-unit-high hall, so no path reaches (3.5, 0.5) and
        // the mode stays None; a later reachable walk must still arrive.
        Game(new Vector3(0.5f, 0.5f), () => { Room("Floor1", "Hall", new Vector2(0, 0), new Vector2(4, 1)); Add<BoxCollider2D>("wall", 2, 0.5f).size = new Vector2(0.5f, 2); });
        Engine.Frames(2);
        var mov = Movement.GetInstance();
        mov.SetPathfindDestination(new Vector3(3.5f, 0.5f), Movement.PathfindMode.Normal);
        Assert.Equal(Movement.PathfindMode.None, mov.pathfindMode);
        Engine.Frames(2);
        bool arrived = false;
        mov.SetPathfindDestination(new Vector3(1.5f, 0.5f), Movement.PathfindMode.ItemUse, () => arrived = true);
        Assert.True(Engine.RunUntil(() => arrived, 200));
    }
}
