/*
 * Tests for the power fired with Alpha3 against a guard with a delayed alert and a tutorial dummy.
 * Erasing a raised alert turns off its muted music, health bar and camera target, stops the
 * countdown to game over and counts in the journal, while a guard with no alert costs no mana and
 * counts nothing. An AlertClearingSys wired to the guard is shown to end a primed alert on its
 * own.
 */
using StandIn;
using UnityEngine;
using Xunit;

public class J15_MemoryEraseTests : EngineTest
{
    /// <summary>The power world with a guard that has a delayed alert.</summary>
    static PowerWorld World(out Confu_Trg_DelayedAlert guard)
    {
        var w = new PowerWorld();
        // The guard is added after the PowerWorld is built, at (1, 0), outside any BeginScene
        // block.
        guard = Npc("guard", new Vector3(1, 0)).gameObject.AddComponent<Confu_Trg_DelayedAlert>();
        return w;
    }

    [Fact]
    public void J15_an_alerted_guards_memory_is_erased_and_its_alert_stops()
    {
        var w = World(out var guard);
        Engine.BeginScene();
        var lamp = Obj("lamp", null, false);
        var dummy = Add<Confu_Trg_Tutorial>("dummy", -1, 0);
        dummy.fireTriggerOnInteract = Obj("dummyTrigger");
        dummy.fireTriggerOnInteract.AddComponent<Trigger_ActivateObjects>().objectList = new[] { lamp };
        Engine.EndScene();

        // Priming with null and five frames raise the alert, with music muted, the health bar
        // shown and a temporary camera target set.
        guard.PrimeAlert(null);
        Engine.Frames(5);
        Assert.True(guard.alert);
        Assert.True(InGameMusicSys.GetInstance().isMuted);
        Assert.True(HealthBarSys.GetInstance().gameObject.activeSelf);
        Assert.True(CameraFollowing.GetInstance().HasTemporaryTarget);

        w.Use(KeyCode.Alpha3, guard.gameObject);
        Assert.False(guard.alert);
        Assert.True(guard.IsConfused);
        Assert.False(InGameMusicSys.GetInstance().isMuted);
        Assert.False(HealthBarSys.GetInstance().gameObject.activeSelf);
        Assert.False(CameraFollowing.GetInstance().HasTemporaryTarget);
        Assert.Equal(1, JournalMgr.GetInstance().stats.confuses);
        // Ten seconds pass without game over, so erasing also ends the countdown.
        Engine.Seconds(10);
        Assert.False(GameOverMgr.GetInstance().gameOverTriggered);

        // Using the power on the dummy fires its trigger, which turns the lamp on, and adds a
        // second count.
        w.Use(KeyCode.Alpha3, dummy.gameObject);
        Assert.True(lamp.activeSelf);
        Assert.Equal(2, JournalMgr.GetInstance().stats.confuses);
    }

    [Fact]
    public void A_guard_without_alert_has_nothing_to_erase_and_alert_clearing_stops_an_alert()
    {
        var w = World(out var guard);
        // Use refills mana to 100 first, so 100 afterwards means nothing was spent on a guard with
        // no alert.
        w.Use(KeyCode.Alpha3, guard.gameObject);
        Assert.Equal(100f, w.Mana.mana);
        Assert.Equal(0, JournalMgr.GetInstance().stats.confuses);

        // With an AlertClearingSys pointing at the guard, an alert primed afterwards is gone two
        // frames later.
        Add<AlertClearingSys>("clearing").alertSys = guard;
        guard.PrimeAlert(null);
        Engine.Frames(2);
        Assert.False(guard.alert);
        Assert.False(CameraFollowing.GetInstance().HasTemporaryTarget);
    }
}
