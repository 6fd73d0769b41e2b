/*
 * Exercises the game-over flow: GameOverMgr's screen, music, fade-in timing and its Restart, Load
 * and Exit buttons. It also covers the triggers that raise game over only under their conditions,
 * and HealthBarSys visibility and scaling. World starts a new game and caches the game-over,
 * health-bar and saving singletons in fields shared by the helpers and tests. Btn looks up a named
 * button under the screen's Buttons child, and Selected reads the event system's current
 * selection. Tests raise game over through triggers or by setting gameOverTriggered, and call
 * Rearm to clear it before the next case.
 */
using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class J24_GameOverTests : EngineTest
{
    GameOverMgr gom;
    HealthBarSys bar;
    SavingManager saving;

    /// <summary>The host's game scene after New game.</summary>
    void World()
    {
        Game();
        (gom, bar, saving) = (GameOverMgr.GetInstance(), HealthBarSys.GetInstance(), SavingManager.GetInstance());
    }

    /// <summary>
    /// Buttons sit under "Buttons/" inside ui_gameOverRoot. The lookup throws if the name is not
    /// found there.
    /// </summary>
    Button Btn(string name) { return gom.ui_gameOverRoot.transform.Find("Buttons/" + name).GetComponent<Button>(); }
    GameObject Selected { get { return Object.FindObjectOfType<EventSystem>().currentSelectedGameObject; } }

    [Fact]
    public void J24_game_over_shows_its_screen_and_restart_loads_the_level_start()
    {
        World();
        bar.SetVisible(true);
        // One frame after the trigger, the screen is shown, one failure is counted, the game-over
        // music plays and "Dummy nosel" holds the selection.
        Add<Trigger_GameOver>("trigger").OnTrigger();
        Engine.Frame();

        Assert.True(gom.ui_gameOverRoot.activeSelf);
        Assert.Equal(1, JournalMgr.GetInstance().stats.failures);
        Assert.Equal(gom.gameoverMusic, InGameMusicSys.GetInstance().CurrentAudioClip);
        Assert.Equal("Dummy nosel", Selected.name);
        var restart = Btn("Restart");
        // A click before the fade-in has finished is ignored: the loading element stays hidden.
        restart.onClick.Invoke();
        Assert.False(gom.ui_loadingElm.activeSelf);

        // The fade-in is expected to need more than 150 frames. 400 bounds the wait.
        Assert.True(Engine.RunUntil(() => gom.ui_background.alpha >= 1f, 400));
        Assert.True(Engine.FrameCount > 150);
        Engine.Frame();
        // Once the fade-in is complete, the selection moves to Restart and a click is accepted.
        Assert.Same(restart.gameObject, Selected);
        restart.onClick.Invoke();
        Assert.True(gom.ui_loadingElm.activeSelf);
        // Two frames later, the flag, the screen, the health bar, the music override and the
        // camera background have all been reset.
        Engine.Frames(2);

        Assert.False(gom.gameOverTriggered);
        Assert.False(gom.ui_gameOverRoot.activeSelf);
        Assert.False(bar.gameObject.activeSelf);
        Assert.Null(InGameMusicSys.GetInstance().eventOverride);
        Assert.Equal(Color.black, Camera.main.backgroundColor);
    }

    [Fact]
    public void Game_over_flickers_red_then_fades_in_and_load_and_exit_go_through_the_menu()
    {
        World();
        var file = SaveFileMgr.GetQuicksaveFilename();
        saving.Save(file);
        // Setting the flag directly skips the trigger. For the first frames the background alpha
        // stays 0 and the camera background is not black.
        gom.gameOverTriggered = true;
        Engine.Frames(10);
        Assert.Equal(0f, gom.ui_background.alpha);
        Assert.NotEqual(Color.black, Camera.main.backgroundColor);
        // Exit pressed during this phase is ignored, so the main menu does not open.
        Btn("Exit").onClick.Invoke();
        Engine.Frame();
        Assert.False(MenuMgr.GetInstance().IsMenuOpen());

        // After 150 frames the fade-in is still under way, so alpha is between 0 and 0.99.
        Engine.Frames(150);
        Assert.InRange(gom.ui_background.alpha, 0f, 0.99f);
        Engine.RunUntil(() => gom.ui_background.alpha >= 1f, 400);
        // Load restores the quicksave written above and clears the game-over flag.
        Btn("Load").onClick.Invoke();
        Engine.Frames(2);
        Assert.False(gom.gameOverTriggered);
        Assert.Equal(file, saving.LastInteractedFile);

        gom.gameOverTriggered = true;
        Engine.RunUntil(() => gom.ui_background.alpha >= 1f, 400);
        Btn("Exit").onClick.Invoke();
        Engine.Frames(2);
        Assert.True(MenuMgr.GetInstance().IsMenuOpen() && MenuMgr.GetInstance().btnNewGame.activeSelf);
    }

    [Fact]
    public void Game_over_triggers_set_it_only_under_their_conditions()
    {
        World();
        var cross = Add<Trigger_RotateCross>("cross");
        var ifCross = Add<Trigger_GameOverIfCrossNotDisabled>("ifCross");
        // The first call has no cross assigned and is expected neither to throw nor to raise game
        // over.
        ifCross.OnTrigger();
        ifCross.cross = cross;
        cross.isUpright = false;
        // A cross that is not upright does not raise game over. Once it is upright, the next call
        // does.
        ifCross.OnTrigger();
        Assert.False(gom.gameOverTriggered);
        cross.isUpright = true;
        ifCross.OnTrigger();
        Assert.True(gom.gameOverTriggered);
        gom.Rearm();
        cross.gameObject.SetActive(false);

        var spawner = hudIconSpawner.GetInstance();
        var target = new GameObject("victim").transform;
        var delayed = Add<Trigger_DelayedGameOver>("delayed");
        delayed.delayTarget = target;
        delayed.delayDuration = 1f;
        // The delayed trigger spawns one HUD icon and points the camera at delayTarget.
        delayed.OnTrigger();
        Engine.Frame();
        Assert.Equal(1, spawner.transform.childCount);
        Assert.Same(target, CameraFollowing.GetInstance().TargetAccessor);
        Engine.Seconds(0.5f);
        // A second call at 0.5 s does not restart the timer. Game over still comes between 0.95 s
        // and 1.05 s after the first call.
        delayed.OnTrigger();
        Engine.Seconds(0.45f);
        Assert.False(gom.gameOverTriggered);
        Engine.Seconds(0.1f);
        Assert.True(gom.gameOverTriggered);
        gom.Rearm();

        var statues = new[] { new GameObject("s1"), new GameObject("s2") };
        var seq = Add<AnimationSequencerSys>("seq");
        var breaker = Add<GameOverIfTooManyStatuesBroken>("statues");
        breaker.statues = statues;
        breaker.aniSeqSys = seq;
        seq.steps = new[] { new AnimationSequencerSys.Step { time = 5f } };
        bar.gameObject.SetActive(true);
        // One broken statue is not enough to start the sequence.
        statues[0].SetActive(false);
        Engine.Frame();
        Assert.False(seq.IsPlaying);
        statues[1].SetActive(false);
        // Both statues broken with Health at 0 still leaves the sequence idle. At Health 50 it
        // starts.
        bar.Health = 0f;
        Engine.Frame();
        Assert.False(seq.IsPlaying);
        bar.Health = 50f;
        Engine.Frame();
        Assert.True(seq.IsPlaying);
    }

    [Fact]
    public void Health_bar_shows_scales_hides_under_game_over_and_resets_on_load()
    {
        World();
        Assert.False(bar.gameObject.activeSelf);
        bar.SetVisible(true);
        Assert.True(bar.nightBarCounterBalance.activeSelf);
        // 150 clamps to full scale 1, and 25 gives 0.25. The scale is health out of 100, capped at
        // 1.
        bar.Health = 150f;
        Assert.Equal(1f, bar.child.localScale.y);
        bar.Health = 25f;
        Assert.Equal(0.25f, bar.child.localScale.y);

        // During game over the bar's Image is disabled, and Rearm enables it again.
        gom.gameOverTriggered = true;
        Engine.Frames(2);
        Assert.False(bar.child.GetComponent<Image>().enabled);
        gom.Rearm();
        Engine.Frames(2);
        Assert.True(bar.child.GetComponent<Image>().enabled);

        var file = SaveFileMgr.GetQuicksaveFilename();
        saving.Save(file);
        // Loading a save hides the bar and its night counterbalance.
        saving.Load(file, true);
        Assert.False(bar.gameObject.activeSelf);
        Assert.False(bar.nightBarCounterBalance.activeSelf);
    }
}
