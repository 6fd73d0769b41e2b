using System.IO;
using StandIn;
using UnityEngine;
using Xunit;

public class J29_CreditsTests : EngineTest
{
    string loaded;
    readonly string[] scenes = Engine.Scenes;

    /// <summary>The game scene's menu sends the player to the credits scene, which the host builds from Scenes.Credits.</summary>
    CreditsMgr FromMenu(bool gameFinished)
    {
        Engine.DataPath = Path.Combine(Persistent, "Data");
        Engine.Scenes = new[] { "0_intro", "1_game", "credits" };
        Engine.SceneLoader = (i, n) => { if (n == "credits") Scenes.Credits(); else loaded = n; };
        var menu = new GameObject("MenuMgr").AddComponent<MenuMgr>();
        menu.enabled = false;
        if (gameFinished) new GameObject("t").AddComponent<Trigger_GameEndCreditsDetectObject>().OnTrigger();
        menu.cb_Credits();
        Engine.Frames(2);
        return Object.FindObjectOfType<CreditsMgr>();
    }

    public override void Dispose()
    {
        Engine.SceneLoader = null;
        Engine.Scenes = scenes;
        Engine.DataPath = DataRoot;
        base.Dispose();
    }

    [Fact]
    public void J29_credits_scroll_show_pictures_after_the_end_and_return_at_their_end()
    {
        var credits = FromMenu(true);
        var bg = Object.FindObjectOfType<CreditsBgMgr>();
        Assert.Null(GameObject.Find("GameEndDetectObject"));
        Assert.True(bg.allow);
        Assert.True(Directory.Exists(Path.Combine(Persistent, "ConceptArt")));
        float y = credits.contentPanel.position.y;
        Assert.True(Engine.RunUntil(() => bg.img2d.sprite == bg.sprList[0], 200));
        Assert.True(credits.contentPanel.position.y > y);
        Engine.Seconds(0.5f);
        Assert.InRange(bg.img2g.alpha, 0.4f, 0.6f);
        Assert.True(Engine.RunUntil(() => loaded != null, 1000));
        Assert.Equal("1_game", loaded);
        Assert.Same(bg.sprList[2], bg.img2d.sprite);
    }

    [Fact]
    public void Credits_slow_while_a_key_is_held_skip_on_escape_and_keep_pictures_hidden_unless_finished()
    {
        var credits = FromMenu(false);
        var bg = Object.FindObjectOfType<CreditsBgMgr>();
        float y0 = credits.contentPanel.position.y;
        Engine.Seconds(1.2f);
        float free = credits.contentPanel.position.y - y0;
        Engine.SetKeys(KeyCode.A);
        Engine.Seconds(1.2f);
        Assert.True(credits.contentPanel.position.y - y0 - free < free);
        Engine.SetKeys();
        Engine.Seconds(2f);
        Assert.False(bg.allow);
        Assert.Null(bg.img2d.sprite);
        Assert.Equal(0f, bg.img2g.alpha);
        Assert.Null(loaded);
        Engine.SetKeys(KeyCode.Escape);
        Engine.Frame();
        Assert.Equal("1_game", loaded);
    }
}
