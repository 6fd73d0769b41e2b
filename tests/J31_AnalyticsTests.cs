/*
 * Tests whether analytics events are sent, depending on the consent stored in PlayerPrefs.
 * StartAnalytics builds a scene with an input manager and the analytics objects, runs 1.1 s and
 * quits, so both the start events and the end timing are sent. The second test plays from consent
 * at the menu through a new game, a finish, a game over and skipped credits.
 */
using StandIn;
using UnityEngine;
using Xunit;

public class J31_AnalyticsTests : EngineTest
{
    static void StartAnalytics()
    {
        Engine.BeginScene();
        Scenes.AddInputManager(new GameObject("InputManager"));
        new GameObject("Analytics", typeof(GoogleAnalyticsMgr), typeof(SetAnalyticsInitialData));
        Engine.EndScene();
        Engine.Seconds(1.1f);
        Engine.Quit();
    }

    [Fact]
    public void Start_data_reach_analytics_with_consent_and_without_it_none_do()
    {
        // set_analytics at 1 records consent.
        PlayerPrefs.SetInt("set_analytics", 1);
        StartAnalytics();
        Assert.True(UniversalAnalytics.Initialized);
        Assert.Contains("event Game/Lifetime/Start/0", UniversalAnalytics.Sent);
        Assert.Contains("event Steam_inited/False//0", UniversalAnalytics.Sent);
        Assert.Contains("event controller_type_swap/Keyboard/NULL/0", UniversalAnalytics.Sent);
        // The end timing is sent when the program quits.
        Assert.Contains(UniversalAnalytics.Sent, e => e.StartsWith("timing Game/Lifetime/End/"));
        Assert.Equal(UnityEngine.Analytics.Gender.Male, UnityEngine.Analytics.Analytics.LastGender);

        // The refused run starts from a reset engine on a fresh persistent folder.
        Engine.Reset();
        Engine.PersistentDataPath = Persistent + "-refused";
        PlayerPrefs.SetInt("set_analytics", 0);
        StartAnalytics();
        Assert.Empty(UniversalAnalytics.Sent);
    }

    [Fact]
    public void J31_with_consent_the_game_events_in_play_reach_analytics()
    {
        // StartToMenu gives consent on the way, so the events below are sent.
        StartToMenu().cb_NewGame();
        Engine.Frames(2);
        Assert.Contains("screen  >> Hall", UniversalAnalytics.Sent);

        Add<Trigger_SendGameFinishAnalytics>("Finish").OnTrigger();
        Assert.Contains("event Game/finished", UniversalAnalytics.Sent);
        Assert.Contains(UniversalAnalytics.Sent, e => e.StartsWith("event GameFinishes/finish_0/"));

        // Setting the flag is enough; the game-over event follows within two frames.
        GameOverMgr.GetInstance().gameOverTriggered = true;
        Engine.Frames(2);
        Assert.Contains("event game_over/Setup001//0", UniversalAnalytics.Sent);

        MenuMgr.GetInstance().cb_Credits();
        Engine.Frames(2);
        // Escape skips the credits, which sends credits_skipped.
        Press(KeyCode.Escape);
        Assert.Contains("event credits/credits_skipped//0", UniversalAnalytics.Sent);
    }
}
