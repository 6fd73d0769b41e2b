using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class J01_StartupTests : EngineTest
{
    /// <summary>Starts the host's intro scene and runs until the consent panel asks (first run) or the intro plays.</summary>
    public static IntroMgr StartIntro()
    {
        Engine.SceneLoader = Scenes.Build;
        Scenes.Start();
        var intro = Object.FindObjectOfType<IntroMgr>();
        Engine.Seconds(1.1f);
        return intro;
    }

    public static void Press(KeyCode key) { Engine.SetKeys(key); Engine.Frame(); Engine.SetKeys(); Engine.Frames(12); }

    /// <summary>From a first start to the game scene's main menu, consent given and profile 1 named.</summary>
    public static MenuMgr StartToMenu()
    {
        StartIntro();
        Press(KeyCode.Return);
        Assert.True(Engine.RunUntil(() => MenuMgr.GetInstance() && MenuMgr.GetInstance().IsMenuOpen(), 2000));
        Engine.Frames(2);
        Press(KeyCode.Return);
        Press(KeyCode.DownArrow);
        Press(KeyCode.Return);
        return MenuMgr.GetInstance();
    }

    [Fact]
    public void J01_first_start_writes_defaults_asks_consent_plays_intro_and_loads_the_game()
    {
        var intro = StartIntro();
        Assert.Equal(1f, PlayerPrefs.GetFloat("set_sound_volume"));
        Assert.Equal(1f, PlayerPrefs.GetFloat("set_contrast"));
        Assert.True(PlayerPrefs.HasKey("set_teddyBears"));
        Assert.False(PlayerPrefs.HasKey("set_analytics"));
        Assert.True(intro.analyticsPanel.activeSelf);

        Press(KeyCode.UpArrow);
        Press(KeyCode.Return);
        Assert.True(intro.analyticsPanel.activeSelf);
        Press(KeyCode.DownArrow);
        Press(KeyCode.Return);
        Assert.False(intro.analyticsPanel.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("set_analytics", -1));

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
