using System.IO;
using StandIn;
using Steamworks;
using UnityEngine;
using Xunit;

public class J21_AchievementsTests : EngineTest
{
    static AchievementsMgr Am { get { return AchievementsMgr.GetInstance(); } }
    static AchievementLocalStorageSys Store { get { return AchievementLocalStorageSys.GetInstance(); } }

    public override void Dispose() { SteamManager.Initialized = false; SteamUserStats.Achievements.Clear(); base.Dispose(); }

    [Fact]
    public void J21_an_achievement_at_its_goal_is_done_kept_shown_and_told_to_steam()
    {
        DialogWorld.Build(Vector3.zero);
        Assert.Equal(52, Am.achList.Count);
        Am.AdvanceAchievement("First blood");
        Assert.True(Am.GetByName("First blood").isDone);
        Assert.Equal(1, PlayerPrefs.GetInt("achievement_First blood"));
        Assert.Equal("First blood", Am.achTxt.text);
        Assert.True(Am.achTxt.transform.parent.gameObject.activeSelf);
        Assert.Empty(SteamUserStats.Achievements);
        Engine.Seconds(5.1f);
        Assert.False(Am.achTxt.transform.parent.gameObject.activeSelf);

        SteamManager.Initialized = true;
        int stored = SteamUserStats.StoreCount;
        var trg = new GameObject("trg").AddComponent<Trigger_Achievement>();
        trg.m_name = "Jedi";
        trg.OnTrigger();
        Assert.Contains("ACH_LEVEL_TELE", SteamUserStats.Achievements);
        Assert.Equal(stored + 1, SteamUserStats.StoreCount);
        Assert.Equal("Jedi [Done]", Am.GetByName("Jedi").ToString());
    }

    [Fact]
    public void J21_local_storage_keeps_counters_and_unique_uses_in_achievements_txt()
    {
        DialogWorld.Build(Vector3.zero);
        Store.WipeTheFile();
        Store.AddCountUse("torch");
        Store.AddCountUse("torch");
        Store.SetCountUse("steps", 2.9f);
        Store.AddUniqueItemUse("people_spoken_Bob");
        Store.AddUniqueItemUse("people_spoken_Bob");
        Assert.Equal(new[] { "torch=2", "steps=2", "people_spoken_Bob" }, File.ReadAllLines(Path.Combine(Persistent, "achievements.txt")));
        Assert.True(Store.CheckUniqueItemUse("people_spoken_Bob"));
        Assert.Equal(new[] { "people_spoken_Bob" }, Store.GetUniquesArrayWithSearch("spoken"));

        // A counter is kept across a restart.
        Engine.Reset();
        DialogWorld.Build(Vector3.zero);
        Assert.Equal(2, Store.GetCountUses("torch"));
        Assert.Equal(0, Store.GetCountUses("people_spoken_Bob"));
    }

    [Fact]
    public void J21_saved_progress_is_restored()
    {
        DialogWorld.Build(Vector3.zero);
        Am.AdvanceAchievement("Memento");
        var data = Am.GetComponent<SavingInstance_Achievements>().Save();
        Engine.Reset();
        PlayerPrefs.DeleteAll();

        DialogWorld.Build(Vector3.zero);
        Assert.False(Am.GetByName("Memento").isDone);
        Am.GetComponent<SavingInstance_Achievements>().Load(data);
        Assert.Equal(1, Am.GetByName("Memento").progress);
        Assert.True(Am.GetByName("Memento").isDone);
    }

    [Fact]
    public void Unknown_names_and_small_amounts_advance_nothing()
    {
        DialogWorld.Build(Vector3.zero);
        Am.AdvanceAchievement("No such thing");
        Assert.Contains(Logged, l => l.Contains("Couldn't find achievement with name: No such thing"));
        Am.AdvanceAchievement("Explorer", 0);
        Assert.Equal(0, Am.GetByName("Explorer").progress);
        Assert.Equal("Explorer [0/1]", Am.GetByName("Explorer").ToString());
        Assert.Equal("", Am.achTxt.text ?? "");
    }
}
