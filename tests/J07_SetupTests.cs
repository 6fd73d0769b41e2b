/*
 * Tests setup switching: ActivateSetup shows one setup child and hides the others, applies the
 * configurator's season and day state, runs its start triggers, writes a level save and raises
 * OnSetupActivated. Loading that save brings the setup back without the triggers or a new save.
 * The second test walks the end-of-level triggers, each moving on only once its condition holds.
 */
using System.IO;
using StandIn;
using UnityEngine;
using Xunit;

public class J07_SetupTests : EngineTest
{
    /// <summary>
    /// Looks up a setup child under the manager by name and reads its active flag.
    /// </summary>
    static bool Active(SetupManager s, string name) { return s.transform.Find(name).gameObject.activeSelf; }

    [Fact]
    public void J07_activating_a_setup_shows_it_sets_day_and_season_saves_and_tells()
    {
        Game();
        var (save, setups) = (SavingManager.GetInstance(), SetupManager.GetInstance());
        var conf = setups.transform.Find("Setup002").GetComponent<SetupActivation_Configurator>();
        conf.setupSeason = EnvironmentSeasonSys.Season.Winter;
        // snow is a Winter object and starts hidden, grass keeps its default season and starts
        // shown, so their flags afterwards show the Winter season was applied.
        var snow = Add<EnvironmentSeasonSys>("snow");
        snow.objectSeason = EnvironmentSeasonSys.Season.Winter;
        snow.gameObject.SetActive(false);
        var grass = Add<EnvironmentSeasonSys>("grass");
        var door = Obj("door", null, false);
        var start = Add<Trigger_ActivateObjects>("start");
        start.objectList = new[] { door };
        conf.startupTriggers = new[] { start.gameObject };
        int told = 0, saved = 0;
        setups.OnSetupActivated += () => told++;
        save.OnSaved += () => saved++;
        // The scene starts at night, so Day afterwards proves the configurator set the day state.
        Assert.Equal(DaynightMgr.DayState.Night, DaynightMgr.GetInstance().currentState);

        setups.ActivateSetup("Setup002");
        Assert.Equal("Setup002", setups.currentSetup);
        Assert.True(Active(setups, "Setup002"));
        Assert.False(Active(setups, "Setup001"));
        Assert.Equal(DaynightMgr.DayState.Day, DaynightMgr.GetInstance().currentState);
        Assert.True(snow.gameObject.activeSelf);
        Assert.False(grass.gameObject.activeSelf);
        Assert.True(door.activeSelf);
        Assert.Equal(1, told);
        Assert.Equal(1, saved);
        var file = Path.Combine(Persistent, "saves", "profile_0", "level_Setup002.sav");
        // LastInteractedFile may use forward slashes, so it is normalised before comparing.
        Assert.Equal(file, save.LastInteractedFile.Replace('/', Path.DirectorySeparatorChar));
        Assert.Contains("data=\"2 - \"", File.ReadAllText(file));

        // A load restores the setup without its start triggers or a new level-start save.
        door.SetActive(false);
        setups.ActivateSetup("Setup003", false);
        // told reaches 3: Setup002, Setup003 and the load each raise it; saved stays 1 because
        // neither the false switch nor the load writes a level save, and the door stays hidden
        // because start triggers do not run.
        save.Load(file);
        Assert.Equal("Setup002", setups.currentSetup);
        Assert.True(Active(setups, "Setup002"));
        Assert.False(Active(setups, "Setup003"));
        Assert.False(door.activeSelf);
        Assert.Equal(1, saved);
        Assert.Equal(3, told);
    }

    [Fact]
    public void End_of_level_triggers_reach_their_next_setup_only_when_their_condition_holds()
    {
        Game();
        var setups = SetupManager.GetInstance();
        var inv = Inventory.GetInstance();
        var go = new GameObject("triggers");

        // With only the padlock the first trigger stays on Setup001; after the charged flashlight
        // is added it moves to Setup002.
        var t1 = go.AddComponent<Trigger_EndLevel001>();
        inv.AddItem(typeof(inv_item_Padlock));
        t1.OnTrigger();
        Assert.Equal("Setup001", setups.currentSetup);
        inv.AddItem(typeof(inv_item_ChargedFlashlight));
        t1.OnTrigger();
        Assert.Equal("Setup002", setups.currentSetup);

        go.AddComponent<Trigger_EndLevel002>().OnTrigger();
        Assert.Equal("Setup003", setups.currentSetup);

        setups.ActivateSetup("Setup005_night");
        var t5 = Add<Trigger_EndLevel005_night>("t5");
        t5.disableObject = new GameObject("door");
        var guard = Add<Confu_Trg_DelayedAlert>("guard");
        guard.enabled = false;
        // The night trigger waits for rat poison and for the guard's alert to stop running; only
        // then does it hide disableObject and start a blindfold fade, and the setup changes
        // between 0.9 and 1.1 seconds later.
        t5.OnTrigger();
        inv.AddItem(typeof(inv_item_Ratpoison));
        guard._running = true;
        t5.OnTrigger();
        Assert.True(t5.disableObject.activeSelf);
        guard._running = false;
        t5.OnTrigger();
        Assert.False(t5.disableObject.activeSelf);
        Assert.True(BlindfoldFadeSys.GetInstance().IsInProgress);
        Engine.Seconds(0.9f);
        Assert.Equal("Setup005_night", setups.currentSetup);
        Engine.Seconds(0.2f);
        Assert.Equal("Setup005_day", setups.currentSetup);
        Assert.Equal(DaynightMgr.DayState.Day, DaynightMgr.GetInstance().currentState);

        var t7 = go.AddComponent<Trigger_EndLevel007>();
        t7.placeItem1 = Add<ItemTrigger_PlaceItem>("p1");
        t7.placeItem2 = Add<ItemTrigger_PlaceItem>("p2");
        // With only one item placed the trigger stays; both placed items are needed for Setup008.
        t7.placeItem1.hasPlaced = true;
        t7.OnTrigger();
        Assert.Equal("Setup005_day", setups.currentSetup);
        t7.placeItem2.hasPlaced = true;
        t7.OnTrigger();
        Assert.Equal("Setup008", setups.currentSetup);

        var gameOver = GameOverMgr.GetInstance();
        var ta = go.AddComponent<Trigger_ActivateSetup>();
        // With checkGameover set, the trigger does nothing while a game over is triggered.
        ta.checkGameover = true;
        ta.nextLevel = "Setup016";
        gameOver.gameOverTriggered = true;
        ta.OnTrigger();
        Assert.Equal("Setup008", setups.currentSetup);
        gameOver.gameOverTriggered = false;
        ta.OnTrigger();
        Assert.Equal("Setup016", setups.currentSetup);
    }
}
