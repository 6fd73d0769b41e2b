/*
 * Tests puzzle triggers in a started game: a combination safe dialed with held turn keys and E, a
 * cross whose turn yields mana, a poster that takes over the camera binding, a music box hint, and
 * a freezer whose outcome depends on its door. Each test first calls Game from EngineTest to reach
 * a new game. Safe builds a complete safe from loose parts, and Dial drives one step of a
 * combination.
 */
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class J28_PuzzlesTests : EngineTest
{
    /// <summary>
    /// Builds a safe from bare objects. The IndependentActivator is what the first test checks for
    /// isCollected once the safe opens. The Text and Images get a RectTransform at creation because
    /// they are UI graphics, and each ring gets two sprites.
    /// </summary>
    static Trigger_OperateSafe Safe(string code)
    {
        var safe = Add<Trigger_OperateSafe>("safe");
        safe.gameObject.AddComponent<IndependentActivator>();
        safe.correctCode = code;
        safe.ui_root = Obj("ui_safe");
        safe.selectedNumberObj = new GameObject("number", typeof(RectTransform)).AddComponent<Text>();
        safe.outerRing = new GameObject("outer", typeof(RectTransform)).AddComponent<Image>();
        safe.innerRing = new GameObject("inner", typeof(RectTransform)).AddComponent<Image>();
        safe.outerRingSprites = new[] { new Sprite(), new Sprite() };
        safe.innerRingSprites = new[] { new Sprite(), new Sprite() };
        safe.openedHandle = Obj("handle");
        return safe;
    }

    /// <summary>
    /// Holds the turn key (D or A) until the shown number equals number, or fails the test if
    /// RunUntil's limit of 500 runs out. Then Press swaps the held key for E for one frame, which
    /// confirms that number.
    /// </summary>
    static void Dial(Trigger_OperateSafe safe, KeyCode turn, int number)
    {
        Engine.SetKeys(turn);
        Assert.True(Engine.RunUntil(() => safe.selectedNumberObj.text == number.ToString(), 500));
        Press(KeyCode.E);
    }

    [Fact]
    public void J28_the_safe_opens_crosses_turn_the_poster_shows_and_the_music_box_points()
    {
        Trigger_RotateCross[] crosses = null;
        // Game runs this callback inside the scene loader while the game scene is built, so
        // crosses is set before New game starts.
        var p = Game(() => crosses = PowerWorld.Crosses(false, false));
        // "2-4 1" is read as the sequence 2, 4, 1, dialed below as D, D, A.
        var safe = Safe("2-4 1");
        safe.gameObject.FireTrigger();
        // One frame lets the safe UI open after the trigger fires.
        Engine.Frame();
        Assert.True(safe.ui_root.activeSelf);
        // While the safe is operated, player movement is switched off.
        Assert.False(Movement.GetInstance().enabled);
        Dial(safe, KeyCode.D, 2);
        Dial(safe, KeyCode.D, 4);
        Dial(safe, KeyCode.A, 1);
        // The correct code holsters a gun and marks the activator collected.
        Assert.IsType<inv_item_Gun>(Inventory.GetInstance().GetHolsteredItemObject());
        Assert.True(safe.GetComponent<IndependentActivator>().isCollected);
        // After 0.55 s the closing has finished: the safe object is inactive and movement is back
        // on.
        Engine.Seconds(0.55f);
        Assert.False(safe.isOperating);
        Assert.False(safe.gameObject.activeSelf);
        Assert.True(Movement.GetInstance().enabled);

        var power = PowerMgr.GetInstance();
        // Mana starts at 0; after 3 s the first cross has turned 180 degrees and yields 50 mana.
        Assert.Equal(0f, power.mana);
        crosses[0].gameObject.FireTrigger();
        Engine.Seconds(3);
        Assert.False(crosses[0].isUpright);
        Assert.Equal(180f, crosses[0].transform.localEulerAngles.z, 1);
        Assert.Equal(50f, power.mana, 1);

        var poster = Add<Trigger_Poster>("poster");
        poster.temp_cameraTarget = new GameObject("posterView").transform;
        var sprite = p.GetComponentInChildren<SpriteRenderer>();
        // Firing the poster makes its view the camera binding's target and hides the player's
        // sprite.
        poster.gameObject.FireTrigger();
        Assert.Equal(poster.temp_cameraTarget, StaticRoomBinding.GetInstance().activateByObject);
        Assert.False(sprite.enabled);
        Engine.Seconds(0.6f);
        // After 0.6 s, E closes the poster, and the binding and sprite go back to the player.
        Press(KeyCode.E);
        Assert.False(poster.isActive);
        Assert.Equal(p.transform, StaticRoomBinding.GetInstance().activateByObject);
        Assert.True(sprite.enabled);

        // The target sits at (3, 4) on Floor1. The TimedDisable holds the target's own
        // SpriteRenderer, so that marker is what the music box shows.
        var target = Add<MusicBoxTarget>("musicBoxTarget");
        target.transform.position = new Vector3(3, 4);
        target.currentFloor = StaticRoomBinding.GetInstance().transform.Find("Floor1").gameObject;
        var marker = target.gameObject.AddComponent<TimedDisable>();
        marker.disableTrg = new Component[] { target.gameObject.AddComponent<SpriteRenderer>() };
        marker.disableOnSkip = false;
        Inventory.GetInstance().AddItem(typeof(inv_item_Musicbox), true);
        Engine.Frames(10);
        Press(KeyCode.E);
        // The expected hint joins ID2409, "5" and ID1205.
        Assert.Contains(LocalizationSys.GetWithKey("ID2409") + "5" + LocalizationSys.GetWithKey("ID1205"), Messages());
        Assert.True(target.GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void The_freezer_kills_behind_a_closed_door_and_else_the_victim_speaks()
    {
        var p = Game();
        // Builds each freezer between BeginScene and EndScene, so its Awake runs only after every
        // field below is set.
        Trigger_FreezerTemperature Freezer(bool doorClosed)
        {
            Engine.BeginScene();
            var f = Add<Trigger_FreezerTemperature>("freezer");
            f.assignRoute = Add<WaypointData>("route");
            f.victim = new GameObject("victim").transform;
            f.victim.gameObject.AddComponent<DialogOverTime>();
            // The door object's active state is what the freezer reads as closed or open.
            f.doorObject = Obj("door", null, doorClosed);
            f.deathSequence = Obj("death", null, false);
            f.padlockToShow = Obj("padlock", null, false);
            f.padlockUseAreaToDisable = new GameObject("padlockArea");
            f.trgFloor = "Floor2";
            f.trgCoords = new Vector3(1, 2);
            Engine.EndScene();
            return f;
        }
        var shut = Freezer(true);
        // With the door closed, the victim disappears, the death sequence shows and the freezer
        // deactivates itself.
        shut.OnTrigger();
        Assert.False(shut.victim.gameObject.activeSelf);
        Assert.True(shut.deathSequence.activeSelf);
        Assert.False(shut.gameObject.activeSelf);

        var open = Freezer(false);
        // With the door open, the victim stays and is given the line ID0007.
        open.OnTrigger();
        Assert.True(open.victim.gameObject.activeSelf);
        Assert.False(open.deathSequence.activeSelf);
        Assert.Equal(new[] { "ID0007" }, open.victim.GetComponent<DialogOverTime>().lines);
        // The staggered event moves the player to Floor2 at (1, 2), shows the padlock and disables
        // the padlock's use area.
        open.Staggered_Event();
        Assert.Equal("Floor2", StaticRoomBinding.GetInstance().CurrentFloor);
        Assert.Equal(new Vector3(1, 2), p.transform.position);
        Assert.True(open.padlockToShow.activeSelf);
        Assert.False(open.padlockUseAreaToDisable.activeSelf);
    }

    [Fact]
    public void The_safe_code_reads_both_separators_and_a_wrong_number_starts_over()
    {
        Game();
        // "1 2-1" mixes a space and a dash, so both must act as separators.
        var safe = Safe("1 2-1");
        Engine.Frame();
        safe.gameObject.FireTrigger();
        Engine.Frame();
        Dial(safe, KeyCode.D, 1);
        // 3 is wrong after 1, so the entry starts over and the following 1, 2, 1 counts as a fresh
        // attempt.
        Dial(safe, KeyCode.D, 3);
        Dial(safe, KeyCode.A, 1);
        Dial(safe, KeyCode.D, 2);
        // After 1, 2 the code is still incomplete, so nothing is given yet.
        Assert.Empty(Inventory.GetInstance().inventory);
        Dial(safe, KeyCode.A, 1);
        Assert.IsType<inv_item_Gun>(Inventory.GetInstance().GetHolsteredItemObject());
    }
}
