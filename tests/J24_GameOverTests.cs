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
    InGameMusicSys music;

    /// <summary>The game scene's parts game over works with; the main menu's own panels are not part of it, so MenuMgr stays asleep.</summary>
    void World()
    {
        Engine.BeginScene();
        Scenes.AddInputManager(new GameObject("InputManager"));
        new GameObject("EventSystem", typeof(EventSystem));
        new GameObject("uiSoundSys", typeof(uiSoundSys));
        new GameObject("GoogleAnalyticsMgr", typeof(GoogleAnalyticsMgr));
        new GameObject("MenuStacking", typeof(MenuStacking));
        saving = new GameObject("SavingManager").AddComponent<SavingManager>();
        var menu = new GameObject("MenuMgr").AddComponent<MenuMgr>();
        menu.ui_menuRoot = new GameObject("MenuRoot");
        menu.enabled = false;
        new GameObject("SetupManager").AddComponent<SetupManager>();
        new GameObject("Setup001").AddComponent<SetupActivation_Configurator>();
        new GameObject("JournalMgr").AddComponent<JournalMgr>().enabled = false;
        new GameObject("Player").AddComponent<Movement>().enabled = false;
        Scenes.AddMainCamera(GameObject.Find("Player").transform);
        music = Scenes.AddMusic(new AudioClip { name = "theme", length = 60f });
        var canvas = new GameObject("Canvas", typeof(Canvas)).transform;
        gom = Scenes.AddGameOver(canvas);
        bar = Scenes.AddHealthBar(canvas);
        Engine.EndScene();
        Engine.Frame();
    }

    public override void Dispose() { Engine.SceneLoader = null; base.Dispose(); }

    Button Btn(string name) { return gom.ui_gameOverRoot.transform.Find("Buttons/" + name).GetComponent<Button>(); }
    GameObject Selected { get { return Object.FindObjectOfType<EventSystem>().currentSelectedGameObject; } }

    [Fact]
    public void J24_game_over_shows_its_screen_and_restart_loads_the_level_start()
    {
        Engine.BeginScene();
        Scenes.Build(1, "1_game");
        Engine.EndScene();
        Engine.Frame();
        MenuMgr.GetInstance().cb_NewGame();
        Engine.Frames(2);
        var gom = GameOverMgr.GetInstance();
        var bar = HealthBarSys.GetInstance();
        bar.SetVisible(true);
        new GameObject("trigger").AddComponent<Trigger_GameOver>().OnTrigger();
        Engine.Frame();

        Assert.True(gom.ui_gameOverRoot.activeSelf);
        Assert.Equal(1, JournalMgr.GetInstance().stats.failures);
        Assert.Equal(gom.gameoverMusic, InGameMusicSys.GetInstance().CurrentAudioClip);
        Assert.Equal("Dummy nosel", Selected.name);
        var restart = gom.ui_gameOverRoot.transform.Find("Buttons/Restart").GetComponent<Button>();
        restart.onClick.Invoke();
        Assert.False(gom.ui_loadingElm.activeSelf);

        Assert.True(Engine.RunUntil(() => gom.ui_background.alpha >= 1f, 400));
        Assert.True(Engine.FrameCount > 150);
        Engine.Frame();
        Assert.Same(restart.gameObject, Selected);
        restart.onClick.Invoke();
        Assert.True(gom.ui_loadingElm.activeSelf);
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
        string loaded = null, here = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
        Engine.SceneLoader = (i, n) => loaded = n;
        gom.gameOverTriggered = true;
        Engine.Frames(10);
        Assert.Equal(0f, gom.ui_background.alpha);
        Assert.NotEqual(Color.black, Camera.main.backgroundColor);
        Btn("Exit").onClick.Invoke();
        Engine.Frame();
        Assert.Null(loaded);

        Engine.Frames(150);
        Assert.InRange(gom.ui_background.alpha, 0f, 0.99f);
        Engine.RunUntil(() => gom.ui_background.alpha >= 1f, 400);
        Btn("Load").onClick.Invoke();
        Engine.Frames(2);
        Assert.False(gom.gameOverTriggered);
        Assert.Equal(file, saving.LastInteractedFile);

        gom.gameOverTriggered = true;
        Engine.RunUntil(() => gom.ui_background.alpha >= 1f, 400);
        Btn("Exit").onClick.Invoke();
        Engine.Frame();
        Assert.Equal(here, loaded);
    }

    [Fact]
    public void Game_over_triggers_set_it_only_under_their_conditions()
    {
        World();
        var cross = new GameObject("cross").AddComponent<Trigger_RotateCross>();
        var ifCross = new GameObject("ifCross").AddComponent<Trigger_GameOverIfCrossNotDisabled>();
        ifCross.OnTrigger();
        ifCross.cross = cross;
        cross.isUpright = false;
        ifCross.OnTrigger();
        Assert.False(gom.gameOverTriggered);
        cross.isUpright = true;
        ifCross.OnTrigger();
        Assert.True(gom.gameOverTriggered);
        gom.Rearm();
        cross.gameObject.SetActive(false);

        var prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        var spawner = Scenes.AddHudIconSpawner(gom.transform.parent, prefabs.transform);
        var target = new GameObject("victim").transform;
        var delayed = new GameObject("delayed").AddComponent<Trigger_DelayedGameOver>();
        delayed.delayTarget = target;
        delayed.delayDuration = 1f;
        delayed.OnTrigger();
        Engine.Frame();
        Assert.Equal(1, spawner.transform.childCount);
        Assert.Same(target, CameraFollowing.GetInstance().TargetAccessor);
        Engine.Seconds(0.5f);
        delayed.OnTrigger();
        Engine.Seconds(0.45f);
        Assert.False(gom.gameOverTriggered);
        Engine.Seconds(0.1f);
        Assert.True(gom.gameOverTriggered);
        gom.Rearm();

        var statues = new[] { new GameObject("s1"), new GameObject("s2") };
        var seq = new GameObject("seq").AddComponent<AnimationSequencerSys>();
        var breaker = new GameObject("statues").AddComponent<GameOverIfTooManyStatuesBroken>();
        breaker.statues = statues;
        breaker.aniSeqSys = seq;
        seq.steps = new[] { new AnimationSequencerSys.Step { time = 5f } };
        bar.gameObject.SetActive(true);
        statues[0].SetActive(false);
        Engine.Frame();
        Assert.False(seq.IsPlaying);
        statues[1].SetActive(false);
        bar.Health = 0f;
        Engine.Frame();
        Assert.False(seq.IsPlaying);
        bar.Health = 50f;
        Engine.Frame();
        Assert.True(seq.IsPlaying);
    }

    [Fact]
    public void Health_bar_shows_scales_takes_its_type_hides_under_menus_and_resets_on_load()
    {
        World();
        Assert.False(bar.gameObject.activeSelf);
        bar.SetVisible(true);
        Assert.True(bar.nightBarCounterBalance.activeSelf);
        bar.Health = 150f;
        Assert.Equal(1f, bar.child.localScale.y);
        bar.Health = 25f;
        Assert.Equal(0.25f, bar.child.localScale.y);
        bar.SetBarType(HealthBarSys.BarType.Purple);
        Assert.Same(bar.purpleBar, bar.child.GetComponent<Image>().sprite);
        bar.HealthBarColor = Color.red;
        bar.ResetHealthBarColor();
        Assert.Equal(Color.white, bar.child.GetComponent<Image>().color);

        gom.gameOverTriggered = true;
        Engine.Frames(2);
        Assert.False(bar.child.GetComponent<Image>().enabled);
        gom.Rearm();
        Engine.Frames(2);
        Assert.True(bar.child.GetComponent<Image>().enabled);

        var file = SaveFileMgr.GetQuicksaveFilename();
        saving.Save(file);
        saving.Load(file, true);
        Assert.False(bar.gameObject.activeSelf);
        Assert.False(bar.nightBarCounterBalance.activeSelf);
    }
}
