/*
 * Checks achievements. Reaching a goal marks it done, stores it in PlayerPrefs and shows the HUD
 * popup, and it is reported and stored with Steam only once SteamManager is initialized. Also
 * covers the achievements.txt local storage of counters and unique uses, and that unknown names
 * and zero amounts change nothing.
 */
using System.IO;
using StandIn;
using Steamworks;
using UnityEngine;
using Xunit;

public class J21_AchievementsTests : EngineTest
{
    static AchievementsMgr Am { get { return AchievementsMgr.GetInstance(); } }
    static AchievementLocalStorageSys Store { get { return AchievementLocalStorageSys.GetInstance(); } }

    [Fact]
    public void J21_an_achievement_at_its_goal_is_done_kept_shown_and_told_to_steam()
    {
        Game();
        Am.AdvanceAchievement("First blood");
        Assert.True(Am.GetByName("First blood").isDone);
        Assert.Equal(1, PlayerPrefs.GetInt("achievement_First blood"));
        Assert.Equal("First blood", Am.achTxt.text);
        Assert.True(Am.achTxt.transform.parent.gameObject.activeSelf);
        // Steam is not initialized yet, so nothing is sent to it.
        Assert.Empty(SteamUserStats.Achievements);
        Engine.Seconds(5.1f);
        Assert.False(Am.achTxt.transform.parent.gameObject.activeSelf);

        SteamManager.Initialized = true;
        int stored = SteamUserStats.StoreCount;
        var trg = Add<Trigger_Achievement>("trg");
        trg.m_name = "Jedi";
        trg.OnTrigger();
        // "Jedi" reaches Steam under the API name ACH_LEVEL_TELE, and the stats are stored exactly
        // once.
        Assert.Contains("ACH_LEVEL_TELE", SteamUserStats.Achievements);
        Assert.Equal(stored + 1, SteamUserStats.StoreCount);
        Assert.True(Am.GetByName("Jedi").isDone);
    }

    [Fact]
    public void Local_storage_keeps_counters_and_unique_uses_in_achievements_txt()
    {
        Game();
        Store.WipeTheFile();
        Store.AddCountUse("torch");
        Store.AddCountUse("torch");
        Store.SetCountUse("steps", 2.9f);
        Store.AddUniqueItemUse("people_spoken_Bob");
        Store.AddUniqueItemUse("people_spoken_Bob");
        // Each counter is written as name=value, with 2.9 truncated to 2. A unique use is one bare
        // line however often it is added.
        Assert.Equal(new[] { "torch=2", "steps=2", "people_spoken_Bob" }, File.ReadAllLines(Path.Combine(Persistent, "achievements.txt")));
        Assert.True(Store.CheckUniqueItemUse("people_spoken_Bob"));
        Assert.Equal(new[] { "people_spoken_Bob" }, Store.GetUniquesArrayWithSearch("spoken"));

        // A counter is kept across a restart.
        Engine.Reset();
        Game();
        Assert.Equal(2, Store.GetCountUses("torch"));
        // A unique use is not a counter, so its count reads 0.
        Assert.Equal(0, Store.GetCountUses("people_spoken_Bob"));
    }

    [Fact]
    public void Unknown_names_and_small_amounts_advance_nothing()
    {
        Game();
        Am.AdvanceAchievement("No such thing");
        Assert.Contains(Logged, l => l.Contains("Couldn't find achievement with name: No such thing"));
        // An amount of 0 leaves progress unchanged and shows no popup.
        Am.AdvanceAchievement("Explorer", 0);
        Assert.Equal(0, Am.GetByName("Explorer").progress);
        Assert.Equal("", Am.achTxt.text ?? "");
    }
}
