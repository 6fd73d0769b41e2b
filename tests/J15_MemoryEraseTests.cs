using StandIn;
using UnityEngine;
using Xunit;

public class J15_MemoryEraseTests : EngineTest
{
    /// <summary>The power world with a guard that has a delayed alert.</summary>
    static PowerWorld World(out Confu_Trg_DelayedAlert guard, System.Action<PowerWorld> scene = null)
    {
        Confu_Trg_DelayedAlert g = null;
        var w = new PowerWorld(s =>
        {
            g = s.Npc("guard", 1, 0).gameObject.AddComponent<Confu_Trg_DelayedAlert>();
            scene?.Invoke(s);
        });
        guard = g;
        return w;
    }

    [Fact]
    public void J15_an_alerted_guards_memory_is_erased_and_its_alert_stops()
    {
        Confu_Trg_Tutorial dummy = null;
        GameObject lamp = PowerWorld.Obj("lamp", null, false);
        var w = World(out var guard, s =>
        {
            dummy = PowerWorld.Add<Confu_Trg_Tutorial>("dummy", -1, 0);
            dummy.fireTriggerOnInteract = PowerWorld.Obj("dummyTrigger");
            dummy.fireTriggerOnInteract.AddComponent<Trigger_ActivateObjects>().objectList = new[] { lamp };
        });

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
        Engine.Seconds(10);
        Assert.False(GameOverMgr.GetInstance().gameOverTriggered);

        w.Use(KeyCode.Alpha3, dummy.gameObject);
        Assert.True(lamp.activeSelf);
        Assert.Equal(2, JournalMgr.GetInstance().stats.confuses);
    }

    [Fact]
    public void An_unerased_alert_ends_the_game_and_alert_clearing_or_no_alert_leave_nothing_to_erase()
    {
        var w = World(out var guard);
        guard.PrimeAlert(null);
        Assert.True(Engine.RunUntil(() => GameOverMgr.GetInstance().gameOverTriggered, 500));
        Assert.False(guard.alert);

        GameOverMgr.GetInstance().gameOverTriggered = false;
        w.Use(KeyCode.Alpha3, guard.gameObject);
        Assert.Equal(100f, w.Mana.mana);
        Assert.Equal(0, JournalMgr.GetInstance().stats.confuses);

        PowerWorld.Add<AlertClearingSys>("clearing").alertSys = guard;
        guard.PrimeAlert(null);
        Engine.Frames(2);
        Assert.False(guard.alert);
        Assert.False(CameraFollowing.GetInstance().HasTemporaryTarget);
    }
}
