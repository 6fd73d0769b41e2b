/*
 * Tests MapMgr: it opens on the player's floor, browses floors with W and S, and colours markers
 * for the player's and the victim's rooms. It closes with M, E or Escape, opens through a trigger
 * or the chamber-map item, and handles the lobby case. World builds a game with a lobby on Floor1
 * and points the map at that lobby's activation trigger. It adds Hall and Attic markers, then
 * places a disabled-Route victim on Floor2 and makes it the victim of Setup001. Marker, Page and
 * MarkerOf create and find markers by the room name plus "Marker".
 */
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class J25_MapTests : EngineTest
{
    MapMgr map;
    StaticRoomBinding srb;
    GameObject player, victim;

    /// <summary>The host's game scene with a lobby beside the hall and the blueprint locking navigation; the player at a
    /// position, the victim in the attic (Floor2) named by the setup, and a marker for the hall and the attic on the map.</summary>
    void World(Vector3 playerAt)
    {
        // The lobby is added on Floor1. The third test places the player at x 15 inside it.
        player = Game(playerAt, () => Room("Floor1", "Lobby", new Vector2(10, -5), new Vector2(20, 5)));
        map = MapMgr.GetInstance();
        srb = StaticRoomBinding.GetInstance();
        map.lobbyActivation = srb.transform.Find("Floor1/Lobby").GetComponent<ActivationTrigger>();
        Marker("Floor1", "Hall");
        Marker("Floor2", "Attic");
        victim = new GameObject("Victim");
        victim.transform.position = new Vector3(1, 1, 0);
        var route = victim.AddComponent<Route>();
        route.currentFloor = srb.transform.Find("Floor2").gameObject;
        route.enabled = false;
        // Binding the victim to Setup001 is what lets the map colour the victim's room with
        // targetColor.
        SetupManager.GetInstance().transform.Find("Setup001").GetComponent<SetupActivation_Configurator>().victimObject = victim;
    }

    void Marker(string floor, string room)
    {
        var m = new GameObject(room + "Marker", typeof(Image));
        // Markers are created under map.transform's "Map/<floor>", and Page reads the same floor
        // pages back from mapContainer.
        m.transform.SetParent(map.transform.Find("Map/" + floor));
        m.AddComponent<uiMapHighlightObject>().targetRoom = srb.transform.Find(floor + "/" + room).gameObject;
    }

    GameObject Page(string floor) { return map.mapContainer.transform.Find(floor).gameObject; }
    GameObject MarkerOf(string floor, string room) { return Page(floor).transform.Find(room + "Marker").gameObject; }

    [Fact]
    public void J25_map_opens_on_the_players_floor_browses_marks_rooms_and_closes()
    {
        World(Vector3.zero);

        Press(KeyCode.M);
        Assert.True(map.IsMenuOpen());
        Assert.Equal("Floor1", map.VisibleFloor);
        Assert.True(MarkerOf("Floor1", "Hall").activeSelf);
        // The player at the origin is in the hall, so its marker shows playerColor.
        Assert.Equal(map.playerColor, MarkerOf("Floor1", "Hall").GetComponent<Image>().color);

        Press(KeyCode.W);
        Assert.Equal("Floor2", map.VisibleFloor);
        Assert.False(Page("Floor1").activeSelf);
        Assert.True(MarkerOf("Floor2", "Attic").activeSelf);
        // The victim's Route names Floor2, so the attic marker shows targetColor.
        Assert.Equal(map.targetColor, MarkerOf("Floor2", "Attic").GetComponent<Image>().color);

        // Two presses from Floor2 end on Floor3, so browsing stops at the top floor. Two S presses
        // then return to Floor1.
        Press(KeyCode.W);
        Press(KeyCode.W);
        Assert.Equal("Floor3", map.VisibleFloor);
        Press(KeyCode.S);
        Press(KeyCode.S);
        Assert.Equal("Floor1", map.VisibleFloor);

        Press(KeyCode.M);
        Assert.False(map.IsMenuOpen());
        Assert.False(map.mapContainer.activeSelf);
    }

    [Fact]
    public void Map_opened_by_trigger_or_blueprint_closes_on_use_after_a_moment_and_locks_the_blueprint()
    {
        World(Vector3.zero);
        Add<Trigger_OpenMap>("t").OnTrigger();
        Assert.True(map.mapContainer.activeSelf);
        // E right after opening is ignored. After 0.5 s it closes the map.
        Press(KeyCode.E);
        Assert.True(map.IsMenuOpen());
        Engine.Seconds(0.5f);
        Press(KeyCode.E);
        Assert.False(map.IsMenuOpen());

        // The chamber map item opens the Blueprint page and swaps navigationObjList for
        // altNavObjList. S does not leave that page.
        new inv_item_Chambermap().Use(player);
        Assert.Equal("Blueprint", map.VisibleFloor);
        Assert.False(map.navigationObjList[0].activeSelf);
        Assert.True(map.altNavObjList[0].activeSelf);
        Press(KeyCode.S);
        Assert.Equal("Blueprint", map.VisibleFloor);
        Press(KeyCode.Escape);
        Assert.False(map.IsMenuOpen());

        // While game over is raised, M does not open the map.
        GameOverMgr.GetInstance().gameOverTriggered = true;
        Engine.Frame();
        Press(KeyCode.M);
        Assert.False(map.IsMenuOpen());
    }

    [Fact]
    public void Map_opens_floor1_from_the_lobby_and_hides_markers_of_empty_rooms()
    {
        World(new Vector3(15, 0, 0));
        // The player stands in the lobby and Floor1 is inactive, yet the map is expected to open
        // on Floor1. No one is in the hall, so its marker is hidden.
        srb.transform.Find("Floor1").gameObject.SetActive(false);
        srb.transform.Find("Floor2").gameObject.SetActive(true);
        map.OpenMap();
        Assert.Equal("Floor1", map.VisibleFloor);
        Assert.False(MarkerOf("Floor1", "Hall").activeSelf);

        // Once the victim is moved away, no one is in the attic and its marker is hidden too.
        victim.transform.position = new Vector3(50, 0, 0);
        map.OpenFloor("Floor2");
        Assert.False(MarkerOf("Floor2", "Attic").activeSelf);
    }
}
