/*
 * Two startup tests. The first checks that a fresh start stores default settings but no analytics
 * answer, that declining consent hides the panel and stores 0, and that the intro narration then
 * hands over to scene 1 with the menu open and analytics off. The second checks that an answer
 * already stored leaves the panel hidden and shows the loader.
 */
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class J01_StartupTests : EngineTest
{
    [Fact]
    public void J01_first_start_writes_defaults_asks_consent_plays_intro_and_loads_the_game()
    {
        var intro = StartIntro();
        Assert.Equal(1f, PlayerPrefs.GetFloat("set_sound_volume"));
        Assert.Equal(1f, PlayerPrefs.GetFloat("set_contrast"));
        Assert.True(PlayerPrefs.HasKey("set_teddyBears"));
        Assert.False(PlayerPrefs.HasKey("set_analytics"));
        Assert.True(intro.analyticsPanel.activeSelf);

        // Up then Return must leave the consent panel open, while Down then Return must close it
        // and store 0, which later reads back as AnalyticsAllowed false.
        Press(KeyCode.UpArrow);
        Press(KeyCode.Return);
        Assert.True(intro.analyticsPanel.activeSelf);
        Press(KeyCode.DownArrow);
        Press(KeyCode.Return);
        Assert.False(intro.analyticsPanel.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("set_analytics", -1));

        // RunUntil gets step limits of 500 and 1000 so a stalled intro fails the test instead of
        // hanging; the narration expected is the fallback text for the first intro key.
        Assert.True(Engine.RunUntil(() => intro.narrationTxt.text == "No localization for: intro_01", 500));
        Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().buildIndex == 1, 1000));
        Engine.Frame();
        Assert.True(MenuMgr.GetInstance().IsMenuOpen());
        Assert.False(MenuMgr.GetInstance().AnalyticsAllowed);
    }

    [Fact]
    public void A_stored_consent_skips_the_panel()
    {
        PlayerPrefs.SetInt("set_analytics", 1);
        var intro = StartIntro();
        Engine.Frame();
        Assert.False(intro.analyticsPanel.activeSelf);
        Assert.True(intro.loaderObject.activeSelf);
    }
}
