using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The managers the game scene holds around the player (input, HUD, messages, menus, dialogs, game over,
/// setups, camera), then the host's player and rooms.</summary>
public static class PlayerWorld
{
    public static GameObject Build(Vector3 player, params (string floor, string name, Vector2 min, Vector2 max)[] rooms)
    {
        Engine.BeginScene();
        Scenes.AddInputManager(new GameObject("InputManager"));
        new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
        var hud = new GameObject("ui_mainhud", typeof(RectTransform), typeof(Canvas)).transform;
        new GameObject("EventSystem", typeof(UnityEngine.EventSystems.EventSystem));
        new GameObject("GoogleAnalyticsMgr", typeof(GoogleAnalyticsMgr));
        var setups = new GameObject("Setups", typeof(SetupManager));
        new GameObject("Setup1").transform.SetParent(setups.transform, false);
        new GameObject("MenuStacking", typeof(MenuStacking));
        Scenes.AddGameOver(null);
        Scenes.AddDialogMgr(hud);
        Scenes.AddMessageMgr(hud);
        var p = Scenes.Player(player, hud);
        Scenes.Rooms(p.transform, rooms);
        Engine.EndScene();
        SetupManager.GetInstance().initialSetupActivationDone = true;
        return p;
    }

    /// <summary>The host's game scene (with the analytics object the intro hands on and the level objects given) after New game, the player at the origin.</summary>
    public static GameObject Game(System.Action level = null)
    {
        Engine.BeginScene();
        new GameObject("GoogleAnalyticsMgr", typeof(GoogleAnalyticsMgr));
        Scenes.Build(1, "1_game");
        level?.Invoke();
        Engine.EndScene();
        Engine.Frame();
        MenuMgr.GetInstance().cb_NewGame();
        Engine.Frames(10);
        var p = Movement.GetInstance().gameObject;
        p.transform.position = Vector3.zero;
        return p;
    }
}

public class J08_WalkingTests : EngineTest
{
    static readonly (string, string, Vector2, Vector2)[] LShape = { ("Floor1", "Corridor", new Vector2(0, 0), new Vector2(4, 1)), ("Floor1", "Hall", new Vector2(0, 0), new Vector2(1, 4)) };

    static AnimationDBclip Clip(AnimationDatabase db, string key)
    {
        var c = ScriptableObject.CreateInstance<AnimationDBclip>();
        c.name = key;
        c.spriteList.Add(new Sprite());
        db.animationClips.Add(new AnimationDatabase.Entry { key = key, clip = c });
        return c;
    }

    [Fact]
    public void J08_keys_walk_assisted_walk_arrives_and_the_tricycle_rides_faster()
    {
        var p = PlayerWorld.Game();
        var asys = p.GetComponentInChildren<AnimationSystem>();
        var right = Clip(asys.animationDB, "right");
        Engine.SetKeys(KeyCode.D);
        Engine.Frames(10);
        Assert.Equal(0.6f, p.transform.position.x, 3);
        Assert.Equal("right", asys.GetCurrentAnimationName());

        Engine.SetKeys();
        bool arrived = false;
        Movement.GetInstance().SetPathfindDestination(new Vector3(-2, 2), Movement.PathfindMode.Normal, () => arrived = true);
        Assert.True(Engine.RunUntil(() => arrived, 200));
        Assert.True((p.transform.position - new Vector3(-2, 2)).magnitude < 0.2f);
        Assert.Equal(Movement.PathfindMode.None, Movement.GetInstance().pathfindMode);

        Movement.GetInstance().SetPathfindDestination(new Vector3(3, 3), Movement.PathfindMode.Normal, () => arrived = false);
        Engine.Frames(3);
        Engine.SetKeys(KeyCode.S);
        Engine.Frames(40);
        Assert.True(arrived);
        Assert.True(p.transform.position.y < 0f);

        var mov = Movement.GetInstance();
        mov.tricycleSceneObject = new GameObject("tricycle");
        Engine.SetKeys();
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
    public void NPC_pathfinding_heads_for_the_nearest_waypoint_then_the_goal()
    {
        Engine.BeginScene();
        Scenes.AddSavingManager(new GameObject("SavingManager"));
        var pf = new GameObject("priest").AddComponent<Pathfinding>();
        pf.navType = Pathfinding.NavigationType.Pathfinding;
        pf.navPointContainer = new GameObject("nav").AddComponent<NavigationData>();
        pf.navPointContainer.points = new[] { new Vector3(2, 0), new Vector3(6, 6) };
        Engine.EndScene();
        Engine.Frame();
        Assert.Equal(new Vector3(2, 0), pf.NavigateTowards(new Vector3(10, 0)));
        pf.transform.position = new Vector3(1.8f, 0);
        Assert.Equal(new Vector3(10, 0), pf.NavigateTowards(new Vector3(10, 0)));
        pf.navType = Pathfinding.NavigationType.Simple;
        Assert.Equal(new Vector3(10, 0), pf.NavigateTowards(new Vector3(10, 0)));
    }

    [Fact]
    public void The_world_freezes_the_player_while_a_menu_a_fullscreen_message_or_a_ban_holds()
    {
        var p = PlayerWorld.Build(Vector3.zero);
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
        PlayerWorld.Build(new Vector3(0.5f, 0.5f), LShape);
        Engine.Frames(2);
        var pf = PlayerPathfinder.GetInstance();
        pf.filterPathCorners = false;
        var path = pf.EasyGenPath(new Vector3(0.5f, 3.5f), new Vector3(3.5f, 0.5f));
        Assert.Equal(new Vector3(3.5f, 0.5f), path.Last());
        var rooms = Object.FindObjectsOfType<ActivationTrigger>();
        Assert.Equal(2, rooms.Length);
        Assert.All(path, n => Assert.Contains(rooms, r => r.CheckInside(n)));

        Assert.Empty(pf.GeneratePath(pf.GetClosestNode(new Vector2(0.5f, 0.5f)), pf.GetClosestNode(new Vector2(3f, 3f))));

        path = pf.EasyGenPath(new Vector3(3.5f, 0.5f), new Vector3(0f, 1.5f));
        for (int i = 1; i < path.Count; i++) Assert.True((path[i] - path[i - 1]).magnitude < 0.75f);
    }

    [Fact]
    public void A_walk_with_no_path_leaves_later_walks_free()
    {
        var p = PlayerWorld.Build(new Vector3(0.5f, 0.5f), LShape);
        Engine.Frames(2);
        var mov = Movement.GetInstance();
        mov.SetPathfindDestination(new Vector3(10, 10), Movement.PathfindMode.Normal);
        Engine.Frames(2);
        bool arrived = false;
        mov.SetPathfindDestination(new Vector3(3.5f, 0.5f), Movement.PathfindMode.ItemUse, () => arrived = true);
        Assert.True(Engine.RunUntil(() => arrived, 200));
    }
}
