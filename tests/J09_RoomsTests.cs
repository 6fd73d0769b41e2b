/*
 * Checks room and floor handling: the room holding the player becomes the only active activation
 * trigger, and that room's objects, persistent items, room-bound sprites, footstep material and
 * path graph follow the choice, while a floor trigger swaps whole floors. Item builds a persistent
 * item under the first child of a floor in the persistent-items container and binds it to
 * SetupManager's first child, so it relies on the layout that Game builds. The first test is one
 * scripted walk, and each assertion depends on the frames run before it. The second test calls
 * CheckActivationStatus by hand for one rule at a time.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

public class J09_RoomsTests : EngineTest
{
    static T Item<T>(string floor, Vector3 at) where T : IndependentActivator
    {
        var go = new GameObject(typeof(T).Name);
        // Passing false to SetParent skips keeping the world position, so the position is set on
        // the next line to put the item at the given world point whatever the container's
        // transform is.
        go.transform.SetParent(StaticRoomBinding.GetInstance().persistentItemsContainer.transform.Find(floor).GetChild(0), false);
        go.transform.position = at;
        var ia = go.AddComponent<T>();
        ia.setupsThatThisBelongsTo = new[] { Object.FindObjectOfType<SetupManager>().transform.GetChild(0).gameObject };
        return ia;
    }

    [Fact]
    public void J09_the_players_room_is_active_floors_switch_and_persistent_items_follow()
    {
        // These are assigned inside the scene callback passed to Game, so they are only read after
        // Game returns.
        IndependentActivator cup = null, plate = null;
        var p = Game(() =>
        {
            // Kitchen spans x from 5.5 to 15. The cup at x=1 lies outside it and the plate at x=8
            // lies inside it, and the later activeSelf checks depend on those positions.
            Room("Floor1", "Kitchen", new Vector2(5.5f, -5), new Vector2(15, 5));
            cup = Item<IndependentActivator>("Floor1", new Vector3(1, 1));
            plate = Item<IndependentActivator>("Floor1", new Vector3(8, 1));
        });
        var srb = StaticRoomBinding.GetInstance();
        // Despite its name, hallFloor is Floor1 under the first dynamic environment child, and it
        // holds the Kitchen object too.
        var hallFloor = srb.dynamicEnvContainer.GetChild(0).Find("Floor1");
        var wood = hallFloor.Find("Kitchen").gameObject.AddComponent<FootstepMaterialSys>();
        wood.defaultMaterial = "tiles";
        // This footstep area matches the Kitchen rectangle, so the player reads "tiles" at x=8 and
        // "null" at the start position.
        wood.areas = new[] { new ActivationTrigger.ActTrigger { min = new Vector3(5.5f, -5), max = new Vector3(15, 5) } };
        var lamp = new GameObject("lamp", typeof(SpriteRenderer)).AddComponent<VisibilityFromRoom>();
        lamp.room = srb.transform.Find("Floor1/Kitchen").gameObject;
        var stairs = Add<Trigger_SetFloor>("stairs");
        stairs.targetFloor = "Floor2";
        // After two frames the player is in Hall. Kitchen's object and the plate are off, the cup
        // is on, and the lamp bound to Kitchen is hidden.
        Engine.Frames(2);
        Assert.False(lamp.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(new[] { "Hall" }, srb.activeActivationTriggers.Select(t => t.name));
        Assert.False(hallFloor.Find("Kitchen").gameObject.activeSelf);
        Assert.True(cup.gameObject.activeSelf);
        Assert.False(plate.gameObject.activeSelf);
        Assert.Equal("null", FootstepMaterialSys.GetCurrentMaterialAtPosition(p.transform.position));

        // Moving the player to x=8 places it inside Kitchen, and one frame later the room-change
        // effect is playing.
        p.transform.position = new Vector3(8, 0);
        Engine.Frame();
        Assert.True(srb.IsChangeEffectPlaying());
        // D is held during the effect, yet x stays exactly 8, so movement input does nothing while
        // the effect plays.
        Engine.SetKeys(KeyCode.D);
        Engine.Frames(5);
        Assert.Equal(8f, p.transform.position.x);
        Engine.SetKeys();
        // After 0.2 s the effect is over and Kitchen is the only active trigger. The cup and the
        // plate swap states, and the lamp shows.
        Engine.Seconds(0.2f);
        Assert.False(srb.IsChangeEffectPlaying());
        Assert.Equal(new[] { "Kitchen" }, srb.activeActivationTriggers.Select(t => t.name));
        Assert.True(hallFloor.Find("Kitchen").gameObject.activeSelf);
        Assert.False(cup.gameObject.activeSelf);
        Assert.True(plate.gameObject.activeSelf);
        Assert.True(lamp.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal("tiles", FootstepMaterialSys.GetCurrentMaterialAtPosition(p.transform.position));
        // The footstep clips are registered only now, with a frame to settle, so Audio_Footstep
        // must pick a clip whose name begins with the current material, "tiles".
        Scenes.AddAudio("AudioMgr", AudioMgr.VolumeType.Sfx, "tiles_left", "tiles_right");
        Engine.Frame();
        p.GetComponent<FootstepSys>().Audio_Footstep();
        Assert.Contains(Object.FindObjectsOfType<AudioSource>(), s => s.isPlaying && s.clip.name.StartsWith("tiles_left"));
        Assert.Contains(PlayerPathfinder.GetInstance().CurrentNodeGraph, n => n.accessible && n.realPosition.x > 10);

        // A collected item stays hidden after RefreshConnections, even though it sits in the
        // active room.
        plate.isCollected = true;
        srb.RefreshConnections();
        Assert.False(plate.gameObject.activeSelf);

        // The player is reset to the origin before the stairs fire, so the return to Floor1 finds
        // it in Hall rather than Kitchen.
        p.transform.position = Vector3.zero;
        stairs.gameObject.FireTrigger();
        Engine.Frames(2);
        Assert.Equal("Floor2", srb.CurrentFloor);
        Assert.False(srb.transform.Find("Floor1").gameObject.activeSelf);
        Assert.Equal(new[] { "Attic" }, srb.activeActivationTriggers.Select(t => t.name));
        stairs.targetFloor = "Floor1";
        stairs.gameObject.FireTrigger();
        Engine.Frames(2);
        Assert.True(hallFloor.Find("Hall").gameObject.activeSelf);
        Assert.False(hallFloor.Find("Kitchen").gameObject.activeSelf);
    }

    [Fact]
    public void Floor_items_show_only_on_their_floor_in_their_setup_and_not_once_collected()
    {
        Game();
        var srb = StaticRoomBinding.GetInstance();
        // The box's floor is set by hand. Matching floor and setup show it, and an inactive setup
        // hides it. includeInAllSetups does not outweigh isCollected, and a different floor hides
        // it.
        var box = Item<FloorIndependentActivator>("Floor1", new Vector3(1, 1));
        box.currentFloor = srb.transform.Find("Floor1").gameObject;
        box.CheckActivationStatus();
        Assert.True(box.gameObject.activeSelf);
        box.setupsThatThisBelongsTo = new[] { new GameObject("Setup2") };
        box.setupsThatThisBelongsTo[0].SetActive(false);
        box.CheckActivationStatus();
        Assert.False(box.gameObject.activeSelf);
        box.includeInAllSetups = true;
        box.isCollected = true;
        box.CheckActivationStatus();
        Assert.False(box.gameObject.activeSelf);
        box.isCollected = false;
        box.currentFloor = srb.transform.Find("Floor2").gameObject;
        box.CheckActivationStatus();
        Assert.False(box.gameObject.activeSelf);
    }
}
