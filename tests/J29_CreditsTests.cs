/*
 * Tests the credits scene reached from the main menu. FromMenu starts a game, points DataPath into
 * the test's own persistent folder, optionally fires the game-end trigger, and opens the credits.
 * One test checks scrolling and pictures after a finished game. The other checks that a held key
 * speeds up the scroll, that pictures stay hidden otherwise, and that Escape returns to the game
 * scene with the menu open.
 */
using System.IO;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class J29_CreditsTests : EngineTest
{
    /// <summary>
    /// Reads the active scene's name again on each access, so it follows scene loads.
    /// </summary>
    static string Scene { get { return SceneManager.GetActiveScene().name; } }

    /// <summary>The host's game scene's menu sends the player to the credits scene (ended game or not); its concept art
    /// goes beside a data folder of the test's own.</summary>
    CreditsMgr FromMenu(bool gameFinished)
    {
        Game();
        Engine.DataPath = Path.Combine(Persistent, "Data");
        // Firing this trigger marks the game as finished, which the credits later allow pictures
        // for.
        if (gameFinished) Add<Trigger_GameEndCreditsDetectObject>("t").OnTrigger();
        MenuMgr.GetInstance().cb_Credits();
        // Two frames let the credits scene load.
        Engine.Frames(2);
        Assert.Equal("credits", Scene);
        return Object.FindObjectOfType<CreditsMgr>();
    }

    [Fact]
    public void J29_credits_scroll_show_pictures_after_the_end_and_return_at_their_end()
    {
        var credits = FromMenu(true);
        var bg = Object.FindObjectOfType<CreditsBgMgr>();
        // The game-end marker object is gone, and pictures are allowed.
        Assert.Null(GameObject.Find("GameEndDetectObject"));
        Assert.True(bg.allow);
        Assert.True(Directory.Exists(Path.Combine(Persistent, "ConceptArt")));
        float y = credits.contentPanel.position.y;
        // Waits up to RunUntil's limit of 200 for the first picture; by then the content has
        // scrolled upward.
        Assert.True(Engine.RunUntil(() => bg.img2d.sprite == bg.sprList[0], 200));
        Assert.True(credits.contentPanel.position.y > y);
        Engine.Seconds(0.5f);
        // Half a second later the picture is mid-fade, between 0.4 and 0.6 alpha.
        Assert.InRange(bg.img2g.alpha, 0.4f, 0.6f);
        // At the end of the credits the game scene loads, with the third picture last shown.
        Assert.True(Engine.RunUntil(() => Scene == "1_game", 1000));
        Assert.Same(bg.sprList[2], bg.img2d.sprite);
    }

    [Fact]
    public void Credits_speed_up_while_a_key_is_held_skip_on_escape_and_keep_pictures_hidden_unless_finished()
    {
        var credits = FromMenu(false);
        var bg = Object.FindObjectOfType<CreditsBgMgr>();
        float y0 = credits.contentPanel.position.y;
        Engine.Seconds(1.2f);
        // free is the distance scrolled in 1.2 s with no key held.
        float free = credits.contentPanel.position.y - y0;
        Engine.SetKeys(KeyCode.A);
        Engine.Seconds(1.2f);
        // With A held, the second 1.2 s must scroll further than the first.
        Assert.True(credits.contentPanel.position.y - y0 - free > free);
        Engine.SetKeys();
        Engine.Seconds(2f);
        // Without a finished game, there is no picture and its alpha stays 0.
        Assert.False(bg.allow);
        Assert.Null(bg.img2d.sprite);
        Assert.Equal(0f, bg.img2g.alpha);
        Press(KeyCode.Escape);
        Assert.Equal("1_game", Scene);
        Assert.True(MenuMgr.GetInstance().IsMenuOpen());
    }
}
