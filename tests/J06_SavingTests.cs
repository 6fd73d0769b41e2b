/*
 * Exercises saving end to end: quick save and quick load through F5 and F9, loading files written
 * by Save, numbering and listing of save files per profile, the debug-only old-save warning, and
 * the load list's labels. It also round-trips the state each SavingInstance type keeps. Most tests
 * begin with Start, which opens the game scene and waits for its messages to clear. Saved attaches
 * a saver under a chosen unique_id, and Trip builds a fresh object, saves its state, changes it
 * and loads it back. Counters on OnSaved, OnStartedLoading and OnLoaded check how often each step
 * happens.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using StandIn;
using UnityEngine;
using Xunit;

public class J06_SavingTests : EngineTest
{
    /// <summary>
    /// Quick saves and level saves of profile 0 land here; the profile number comes from the
    /// currentProfile preference, as the numbering test shows by switching to 2.
    /// </summary>
    string Folder { get { return Path.Combine(Persistent, "saves", "profile_0"); } }

    /// <summary>The host's game scene, started with New game, its save message gone.</summary>
    static (SavingManager save, SetupManager setups) Start()
    {
        // RunUntil returns false if the message list is still not empty at its limit, and the
        // assert then stops the test before any state is touched.
        Game();
        Assert.True(Engine.RunUntil(() => Messages().Length == 0, 1000));
        return (SavingManager.GetInstance(), SetupManager.GetInstance());
    }

    /// <summary>
    /// Adds saver T to the given object, or to a new one named after the id, and sets unique_id,
    /// the key its state is stored under; nothing stops two savers sharing an id, which the
    /// duplicate test relies on.
    /// </summary>
    static T Saved<T>(string id, GameObject go = null) where T : SavingInstance_Base
    {
        var s = (go ?? new GameObject(id)).AddComponent<T>();
        s.unique_id = id;
        return s;
    }

    [Fact]
    public void J06_quick_save_and_load_restore_state()
    {
        var (save, setups) = Start();
        // Position, active flag, rotation and the journal trigger's hasAdvanced flag are all set
        // before the save, so each later change must be undone by the load.
        var box = Saved<SavingInstance_Position>("box").transform;
        box.localPosition = new Vector3(1, 2, 0);
        var lamp = Saved<SavingInstance_Activation>("lamp").gameObject;
        lamp.SetActive(false);
        var door = Saved<SavingInstance_Rotation>("door").transform;
        door.localRotation = Quaternion.Euler(0, 0, 90);
        var journal = Saved<SavingInstance_JournalUpdate>("journal", new GameObject("journal", typeof(Trigger_AdvanceJournal)));
        journal.GetComponent<Trigger_AdvanceJournal>().hasAdvanced = true;
        // The player's position at save time and the padlock are captured by the quick save below
        // and checked after the load.
        var player = Movement.GetInstance().transform;
        Inventory.GetInstance().AddItem(typeof(inv_item_Padlock));
        int saved = 0, started = 0, loaded = 0;
        save.OnSaved += () => saved++;
        save.OnStartedLoading += () => started++;
        save.OnLoaded += () => loaded++;

        // F5 writes quicksave_1.sav because no quick save exists yet, raises OnSaved once and
        // shows the message for key ID1194, which has no text in the loaded language.
        Press(KeyCode.F5);
        Assert.Equal(1, saved);
        Assert.True(File.Exists(Path.Combine(Folder, "quicksave_1.sav")));
        Assert.Contains("No localization for: ID1194", Messages());

        // Every saved value is changed here, including a switch to Setup003 whose false argument
        // skips the level save, so each assert after the load proves a restore.
        box.localPosition = new Vector3(5, 5, 0);
        lamp.SetActive(true);
        door.localRotation = Quaternion.identity;
        journal.GetComponent<Trigger_AdvanceJournal>().hasAdvanced = false;
        player.localPosition = new Vector3(3, 3, 0);
        Inventory.GetInstance().inventory.Clear();
        setups.ActivateSetup("Setup003", false);

        // The walked distance is read before loading; carrying the player from (3,3) back to the
        // origin must not add to it.
        float walked = JournalMgr.GetInstance().stats.distanceTravelledOnFoot;
        // F9 raises OnStartedLoading at once, but OnLoaded only after the engine runs on, so the
        // load finishes later than the key press.
        Press(KeyCode.F9);
        Assert.Equal(1, started);
        Assert.True(Engine.RunUntil(() => loaded == 1, 5));
        Assert.Equal(new Vector3(1, 2, 0), box.localPosition);
        Assert.False(lamp.activeSelf);
        Assert.Equal(90f, door.localRotation.eulerAngles.z, 3);
        Assert.True(journal.GetComponent<Trigger_AdvanceJournal>().hasAdvanced);
        // The player stood at the origin when the quick save was made, so the load puts it back
        // there.
        Assert.Equal(Vector3.zero, player.localPosition);
        Assert.Equal(walked, JournalMgr.GetInstance().stats.distanceTravelledOnFoot); // the jump back is no travel
        Assert.True(Inventory.GetInstance().HasItem(typeof(inv_item_Padlock)));
        // Setup001 was current at save time, so the load reactivates it and hides Setup003.
        Assert.Equal("Setup001", setups.currentSetup);
        Assert.True(setups.transform.Find("Setup001").gameObject.activeSelf);
        Assert.False(setups.transform.Find("Setup003").gameObject.activeSelf);
        Assert.Contains("No localization for: ID1195", Messages());
    }

    [Fact]
    public void Load_refuses_foreign_types_handles_missing_data_and_keeps_the_first_duplicated_id()
    {
        var (save, _) = Start();
        // Both savers share the id dup; on load the first stored value, Vector3.one, is applied to
        // both objects and the duplicate is logged, so b's Vector3.up is lost.
        var a = Saved<SavingInstance_Position>("dup").transform;
        var b = Saved<SavingInstance_Position>("dup").transform;
        a.localPosition = Vector3.one;
        b.localPosition = Vector3.up;
        var file = Path.Combine(Persistent, "test.sav");
        save.Save(file);
        // This saver is added after the save, so the file has no entry for its id; after the load
        // its health reads 100, not the 40 set here.
        var spawner = new GameObject("terrence", typeof(SpawnBullets));
        spawner.GetComponent<SpawnBullets>().enabled = false;
        Saved<SavingInstance_SpawnBulletsHealth>("terrence", spawner);
        spawner.GetComponent<SpawnBullets>().terrenceHealth = 40;

        save.Load(file);
        Assert.Equal(Vector3.one, a.localPosition);
        Assert.Equal(Vector3.one, b.localPosition);
        Assert.Contains("Savefile contains duplicated id:dup", Logged);
        Assert.Equal(100, spawner.GetComponent<SpawnBullets>().terrenceHealth);

        // A serialized Hashtable is not data the position saver accepts, so its Load throws
        // SerializationException instead of applying it.
        var ms = new MemoryStream();
        new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(ms, new System.Collections.Hashtable());
        Assert.Throws<SerializationException>(() => a.GetComponent<SavingInstance_Position>().Load(Convert.ToBase64String(ms.ToArray())));
        // VersionDeserializationBinder refuses System.Uri from its own assembly, but maps
        // SaveData_Position to the current type even when the assembly name carries an older
        // version.
        Assert.Throws<SerializationException>(() => new VersionDeserializationBinder().BindToType(typeof(Uri).Assembly.FullName, "System.Uri"));
        Assert.Equal(typeof(SaveData_Position), new VersionDeserializationBinder().BindToType("Old, Version=0.1", "SaveData_Position"));
    }

    [Fact]
    public void Save_files_are_numbered_per_profile_listed_newest_first_and_allow_saving_stops_only_quick_saves()
    {
        var (save, setups) = Start();
        // Two quick saves make quicksave_1 and quicksave_2; quicksave_9x has no plain number, so
        // it is ignored and the next name is quicksave_3.
        Press(KeyCode.F5);
        Press(KeyCode.F5);
        File.WriteAllText(Path.Combine(Folder, "quicksave_9x.sav"), "");
        Assert.Equal(Folder + "/quicksave_3.sav", SaveFileMgr.GetQuicksaveFilename().Replace('\\', '/'));
        // With quicksave_9 present the next number is 10: one past the highest numeric suffix, not
        // the count of files.
        File.WriteAllText(Path.Combine(Folder, "quicksave_9.sav"), "");
        Assert.EndsWith("/quicksave_10.sav", SaveFileMgr.GetQuicksaveFilename());
        // Write times 1, 3, 2 and 4 minutes back show the list is sorted by last write, newest
        // first; level_Setup001, written when the game started, is newer than all of them.
        var t = DateTime.Now;
        File.SetLastWriteTime(Path.Combine(Folder, "quicksave_1.sav"), t.AddMinutes(-1));
        File.SetLastWriteTime(Path.Combine(Folder, "quicksave_2.sav"), t.AddMinutes(-3));
        File.SetLastWriteTime(Path.Combine(Folder, "quicksave_9.sav"), t.AddMinutes(-2));
        File.SetLastWriteTime(Path.Combine(Folder, "quicksave_9x.sav"), t.AddMinutes(-4));
        Assert.Equal(new[] { "level_Setup001", "quicksave_1", "quicksave_9", "quicksave_2", "quicksave_9x" }, SaveFileMgr.GetSavesList().Select(Path.GetFileNameWithoutExtension));
        // backup.sav lacks the quicksave prefix, so the next quick save number stays at 10.
        File.WriteAllText(Path.Combine(Folder, "backup.sav"), "");
        Assert.EndsWith("/quicksave_10.sav", SaveFileMgr.GetQuicksaveFilename());

        // While the camera follows a temporary target F5 writes nothing; after the reset,
        // AllowSaving false blocks it too and shows the message for key ID1193.
        CameraFollowing.GetInstance().SetTargetFor(new GameObject("elsewhere").transform, 5f);
        Press(KeyCode.F5);
        Assert.False(File.Exists(Path.Combine(Folder, "quicksave_10.sav")));
        CameraFollowing.GetInstance().ResetTemporaryTarget();
        save.AllowSaving = false;
        Press(KeyCode.F5);
        Assert.False(File.Exists(Path.Combine(Folder, "quicksave_10.sav")));
        Assert.Contains("No localization for: ID1193", Messages());
        // An explicit level save still writes with AllowSaving off, naming the file level_ plus
        // the setup's name.
        save.SaveGame(true, setups.transform.Find("Setup002").GetComponent<SetupActivation_Configurator>());
        Assert.True(File.Exists(Path.Combine(Folder, "level_Setup002.sav")));

        // Switching currentProfile points both the next quick save name and the list at profile_2,
        // which is empty, so numbering starts again at 1.
        PlayerPrefs.SetInt("currentProfile", 2);
        Assert.Equal(Persistent + "/saves/profile_2/quicksave_1.sav", SaveFileMgr.GetQuicksaveFilename());
        Assert.Empty(SaveFileMgr.GetSavesList());
    }

    [Fact]
    public void The_old_save_warning_shows_only_where_debugging_is_allowed()
    {
        var (save, _) = Start();
        var msg = MessageMgr.GetInstance();
        var file = Path.Combine(Persistent, "old.sav");
        // Two fresh saves are written, then the first has its history attribute rewritten to a
        // stamp long past so it counts as more than 7 days old.
        save.Save(file);
        save.Save(Path.Combine(Persistent, "new.sav"));
        File.WriteAllText(file, System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(file), "history=\"[^\"]*\"", "history=\"[2020-01-01 1200]\""));
        // isDebugBuild is set inside try and reset in finally, so later tests do not run as a
        // debug build even if an assert fails.
        try
        {
            // Without a debug build the old file loads with no fullscreen text; with one, the new
            // file still shows none while the old file brings the warning.
            save.Load(file);
            Assert.Equal("", msg.msgTextFullscreen.text ?? "");
            Debug.isDebugBuild = true;
            save.Load(Path.Combine(Persistent, "new.sav"));
            Assert.Equal("", msg.msgTextFullscreen.text ?? "");
            save.Load(file);
            Assert.StartsWith("DEBUG: Savefile base is over 7 days old.", msg.msgTextFullscreen.text);
        }
        finally { Debug.isDebugBuild = false; }
    }

    /// <summary>On a fresh object holding T (an object given in more or a new one, with the more types, set up by the more actions before Awake), saves with
    /// set(true), loads over set(false): get must come back.</summary>
    static T Trip<T>(Type saver, Action<T, bool> set, Func<T, object> get, params object[] more) where T : Component
    {
        // Building between BeginScene and EndScene lets the setup actions below assign fields
        // before the scene starts the components.
        Engine.BeginScene();
        // A Component among more reuses its object, which is how scene singletons are tested in
        // place; otherwise a new object named after the saver type is made.
        var go = more.OfType<Component>().Select(x => x.gameObject).FirstOrDefault() ?? new GameObject(saver.Name);
        foreach (var t in more.OfType<Type>()) go.AddComponent(t);
        // Looking first avoids adding a second T when the reused object or an extra type already
        // carries one.
        var c = go.GetComponent<T>() ?? go.AddComponent<T>();
        var s = (SavingInstance_Base)go.AddComponent(saver);
        foreach (var a in more.OfType<Action<T>>()) a(c);
        Engine.EndScene();
        set(c, true);
        // want is taken after set(true) and before the save, and set(false) runs before loading,
        // so the check passes only if the load restores the state; several getters join fields
        // into one string so a single Equals compares them all.
        var want = get(c);
        var data = s.Save();
        set(c, false);
        s.Load(data);
        Assert.True(Equals(want, get(c)), saver.Name + ": " + want + " became " + get(c));
        return c;
    }

    [Fact]
    public void Every_saving_instance_round_trips_its_main_state()
    {
        // Start provides the singletons used below, such as the player passed to the
        // allowed-features trip and the managers reused in place.
        Start();
        var player = Movement.GetInstance();
        // An achievement is added only to an empty list, so a reused manager keeps its own first
        // entry and only its progress is toggled between 3 and 0.
        Trip<AchievementsMgr>(typeof(SavingInstance_Achievements), (c, on) => { if (c.achList.Count == 0) c.achList.Add(new AchievementsMgr.Achievement(5, "a", "a")); c.achList[0].progress = on ? 3 : 0; }, c => c.achList[0].progress, AchievementsMgr.GetInstance());
        Trip<Transform>(typeof(SavingInstance_ActivateOnLoad), (c, on) => c.gameObject.SetActive(on), c => c.gameObject.activeSelf);
        Trip<SpawnBullets>(typeof(SavingInstance_AllowShootingState), (c, on) => c.allowShooting = on, c => c.allowShooting);
        Trip<SpawnBullets>(typeof(SavingInstance_SpawnBulletsHealth), (c, on) => c.terrenceHealth = on ? 40 : 90, c => c.terrenceHealth);
        // allowed is set by reflection on each of the six feature components of the player, and
        // the getter needs all six to come back true.
        Trip<Confusion>(typeof(SavingInstance_AllowedFeatures), (c, on) => { foreach (var f in new MonoBehaviour[] { c, c.GetComponent<Inventory>(), c.GetComponent<Telekinesis>(), c.GetComponent<MindControl>(), c.GetComponent<Combustion>(), c.GetComponent<Movement>() }) f.GetType().GetField("allowed").SetValue(f, on); },
            c => c.allowed && c.GetComponent<Inventory>().allowed && c.GetComponent<Telekinesis>().allowed && c.GetComponent<MindControl>().allowed && c.GetComponent<Combustion>().allowed && c.GetComponent<Movement>().allowed,
            player);
        Trip<NpcAnimationMgr>(typeof(SavingInstance_AniSetPrefix), (c, on) => { c.Prefix = on ? "lawn" : ""; c.overrideAnimation = on ? "jam" : ""; }, c => c.Prefix + c.overrideAnimation + c.initialPrefixSet);
        Trip<ItemTrigger_BreadPoisoning>(typeof(SavingInstance_BreadPoisonStatus), (c, on) => c.isPoisoned = on, c => c.isPoisoned);
        Trip<WorldInteraction_KillByBread>(typeof(SavingInstance_BreadRiggedState), (c, on) => c.isRigged = on, c => c.isRigged);
        Trip<BumpSpeak>(typeof(SavingInstance_BumpSpeakContents), (c, on) => { c.topics.Clear(); if (on) c.AddTopic(new BumpSpeak.Topic("t", new[] { "ID0001", "ID0002" }) { hasReadTopic = true }); c.topicIndex = on ? 1 : 0; },
            c => c.topicIndex + string.Join(",", c.topics.Select(t => t.key + t.hasReadTopic + string.Join("+", t.lines))));
        Trip<CharlesAI>(typeof(SavingInstance_Charles), (c, on) => c.mystate = on ? CharlesAI.MainStates.MoveToDieSpot : CharlesAI.MainStates.None, c => c.mystate);
        Trip<BoxCollider2D>(typeof(SavingInstance_ColliderActivation), (c, on) => c.enabled = on, c => c.enabled);
        // Trigger_ActivateObjects is created on first use and put into the saver's saveComponents
        // list; its enabled flag is what must come back.
        var ca = Trip<Transform>(typeof(SavingInstance_ComponentActivations), (c, on) => { var m = c.GetComponent<Trigger_ActivateObjects>(); if (!m) { m = c.gameObject.AddComponent<Trigger_ActivateObjects>(); c.GetComponent<SavingInstance_ComponentActivations>().saveComponents = new MonoBehaviour[] { m }; } m.enabled = on; }, c => c.GetComponent<Trigger_ActivateObjects>().enabled);
        Trip<Trigger_RotateCross>(typeof(SavingInstance_CrossState), (c, on) => c.SetUpright(on), c => c.isUpright);
        // The extra action gives the swap its two day objects before the scene starts; the getter
        // also reads their active flags, so the load must restore them with isFirstDay.
        Trip<ch5_ObjectSwap>(typeof(SavingInstance_DayBool), (c, on) => c.isFirstDay = on, c => c.isFirstDay + "" + c.day1.activeSelf + c.day2.activeSelf, (Action<ch5_ObjectSwap>)(c => { c.day1 = new GameObject("day1"); c.day2 = new GameObject("day2"); }));
        Trip<DaynightMgr>(typeof(SavingInstance_Daystate), (c, on) => c.currentState = on ? DaynightMgr.DayState.Night : DaynightMgr.DayState.Day, c => c.currentState);
        Trip<Confu_Trg_DelayedAlert>(typeof(SavingInstance_DelayedAlertState), (c, on) => { c._running = on; c._start = on ? 5 : 0; }, c => c._running + "" + c._start);
        Trip<Trigger_DelayedGameOver>(typeof(SavingInstance_DelayedGameOverState), (c, on) => c.durationLeft = on ? 2 : 9, c => c.durationLeft);
        // Loading the dialog state shows its current line, which is why the text for ID0002 is
        // then found among the messages.
        Trip<DialogOverTime>(typeof(SavingInstance_DialogOverTime), (c, on) => { c.lines = on ? new[] { "ID0001", "ID0002" } : new string[0]; c.currentLine = on ? 1 : 0; c.hasInited = on; }, c => c.currentLine + string.Join(",", c.lines) + c.hasInited);
        Assert.Contains("One\nTwo...", Messages());
        Trip<HealthBarSys>(typeof(SavingInstance_EnemyHpBar), (c, on) => c.Health = on ? 30 : 80, c => c.Health, HealthBarSys.GetInstance());
        Trip<FloorIndependentActivator>(typeof(SavingInstance_FloorIndActivator), (c, on) => { c.currentFloor = c.currentFloor ?? new GameObject("floor"); c.isCollected = on; }, c => c.isCollected);
        Trip<IndependentActivator>(typeof(SavingInstance_IndActivator), (c, on) => c.isCollected = on, c => c.isCollected);
        // The flag is inverted here, so the saved value is false and the load must bring false
        // back over true.
        Trip<GameOverMgr>(typeof(SavingInstance_GameOver), (c, on) => c.gameOverTriggered = !on, c => c.gameOverTriggered);
        Trip<AssignRouteWhenItemsAreDown>(typeof(SavingInstance_RouteAssignItemsDownActTrig), (c, on) => c.enabled = on, c => c.enabled);
        // Inverted as well: hasDetected is saved false and must return to false.
        Trip<SpotOnSight>(typeof(SavingInstance_SpotOnSightReset), (c, on) => c.hasDetected = !on, c => c.hasDetected);
        Trip<WorldInteraction_GeneStove>(typeof(SavingInstance_StoveSabotageState), (c, on) => c.stoveRigged = on, c => c.stoveRigged);
        Trip<TelekinesisGravity>(typeof(SavingInstance_TelGravity), (c, on) => c.gravityActivated = on, c => c.gravityActivated);
        Trip<WorldInteraction_ToggleSpeakLines>(typeof(SavingInstance_ToggleLineState), (c, on) => c.firstActive = on, c => c.firstActive);
        // The tricycle trip needs FootstepSys and avatarAnimationMgr on the object and a tricycle
        // object with Tricycle_Item; the getter also checks that object's active flag.
        Trip<Movement>(typeof(SavingInstance_TricycleState), (c, on) => c.isUsingTricycle = on, c => c.isUsingTricycle + "" + c.tricycleSceneObject.activeSelf, typeof(FootstepSys), typeof(avatarAnimationMgr), (Action<Movement>)(c => c.tricycleSceneObject = new GameObject("tricycle", typeof(Tricycle_Item))));
        Trip<TriggerMgr>(typeof(SavingInstance_TriggerActivationStatus), (c, on) => c.enabled = on, c => c.enabled);
        Trip<Trigger_Inspect>(typeof(SavingInstance_UsedTargetState), (c, on) => { c.used = on; c.itemused = on; c.TargItem.targetDescription = on ? "ID0002" : "ID0001"; }, c => c.used + "" + c.itemused + c.TargItem.targetDescription, typeof(TargetingItem));
        Trip<WorldInteraction_TurnOffVentilation>(typeof(SavingInstance_VentilationState), (c, on) => c.isChecking = on, c => c.isChecking);
        Trip<VictimFlasherSys>(typeof(SavingInstance_VictimFlasherState), (c, on) => c.hasFlashed = on, c => c.hasFlashed);
        Trip<Combustion_Trg_Wayne>(typeof(SavingInstance_WayneHP), (c, on) => c.health = on ? 34 : 100, c => c.health);
        Trip<MindCon_Trg_JovitaSuicide>(typeof(SavingInstance_WeakMindState), (c, on) => c.weakMind = on, c => c.weakMind);
        Trip<MindCon_Trg_Will>(typeof(SavingInstance_WillMCweakState), (c, on) => c.weakminded = on, c => c.weakminded);
        Trip<FootstepSys>(typeof(SavingInstance_Footsteps), (c, on) => { c.customName = on ? "tricycle" : ""; c.monoFootstep = on; }, c => c.customName + c.monoFootstep);
        Trip<PowerMgr>(typeof(SavingInstance_ManaGauge), (c, on) => c.mana = on ? 12 : 50, c => c.mana);
        Trip<MindCon_Trg_Will>(typeof(SavingInstance_McCalcForStat), (c, on) => c.calculatedForStat = on, c => c.calculatedForStat);
        Trip<NightFaderSys>(typeof(SavingInstance_NightFaderDensity), (c, on) => c.currentNightDensity = on ? 0.5f : 1f, c => c.currentNightDensity);
        Trip<Trigger_SetPendingRouteSwap>(typeof(SavingInstance_PendingRouteState), (c, on) => c.pending = on, c => c.pending);
        Trip<WorldInteraction_PianoFix>(typeof(SavingInstance_PianoFix), (c, on) => c.isFixing = on, c => c.isFixing);
        Trip<ItemTrigger_PlaceItem>(typeof(SavingInstance_PlaceItemState), (c, on) => c.hasPlaced = on, c => c.hasPlaced);
        Trip<Combustion_Trg_Priest>(typeof(SavingInstance_PriestCombustibleStatus), (c, on) => c.canCombust = on, c => c.canCombust);
        Trip<PriestAI>(typeof(SavingInstance_PriestStaggerCount), (c, on) => { c.staggerSustainsLeft = on ? 1 : 3; c.GetComponent<MindCon_Trg_LagelSuicide>().jabsRequiredLeft = on ? 2 : 4; c.GetComponent<Combustion_Trg_Priest>().health = on ? 5 : 9; },
            c => c.staggerSustainsLeft + "," + c.GetComponent<MindCon_Trg_LagelSuicide>().jabsRequiredLeft + "," + c.GetComponent<Combustion_Trg_Priest>().health, typeof(MindCon_Trg_LagelSuicide), typeof(Combustion_Trg_Priest));
        // set(false) cancels the sequence, so IsPlaying true after the load means the load started
        // playback again.
        Trip<AnimationSequencerSys>(typeof(SavingInstance_AniSeq_PlayOnLoad), (c, on) => { c.steps = new[] { new AnimationSequencerSys.Step { time = 5 } }; if (on) c.Launch(); else c.CancelSequencePlayback(); }, c => c.IsPlaying);
        // Clips a and b each hold two sprites named after their key, so the getter checks name,
        // index and shown sprite together: set(true) plays a at index 1, so a1 must show after the
        // load.
        var db = ScriptableObject.CreateInstance<AnimationDatabase>();
        foreach (var k in new[] { "a", "b" })
        {
            var clip = ScriptableObject.CreateInstance<AnimationDBclip>();
            clip.spriteList.AddRange(new[] { new Sprite { name = k + "0" }, new Sprite { name = k + "1" } });
            db.animationClips.Add(new AnimationDatabase.Entry { key = k, clip = clip });
        }
        Trip<AnimationSystem>(typeof(SavingInstance_AnimationState), (c, on) => c.Play(c.GetByKey(on ? "a" : "b"), on ? 1 : 0), c => c.GetCurrentAnimationName() + c.index + c.GetComponent<SpriteRenderer>().sprite.name,
            typeof(SpriteRenderer), (Action<AnimationSystem>)(c => c.animationDB = db));
        var rooms = StaticRoomBinding.GetInstance();
        // Floor shows only the child of the room binding named f and makes it current; the getter
        // lists the active children, so only Floor2 may be active after the load.
        void Floor(string f) { foreach (Transform t in rooms.transform) t.gameObject.SetActive(t.name == f); rooms.SetCurrentFloor(f); }
        Trip<StaticRoomBinding>(typeof(SavingInstance_FloorState), (c, on) => Floor(on ? "Floor2" : "Floor1"), c => string.Join(",", Enumerable.Range(0, c.transform.childCount).Where(i => c.transform.GetChild(i).gameObject.activeSelf).Select(i => c.transform.GetChild(i).name)), rooms);
        // Two waypoint containers and two floors let each restored reference be checked by its
        // name.
        var wpA = new GameObject("wpA", typeof(WaypointData)).GetComponent<WaypointData>();
        var wpB = new GameObject("wpB", typeof(WaypointData)).GetComponent<WaypointData>();
        Trip<Route>(typeof(SavingInstance_Npc), (c, on) => { c.currentFloor = rooms.transform.Find(on ? "Floor2" : "Floor1").gameObject; c.currentWaypoint = on ? 2 : 0; c.waypointsContainer = on ? wpA : wpB; c.playWithWorldFreeze = on; c.usePathfindingIfAvailable = on; },
            c => c.currentFloor.name + c.currentWaypoint + c.waypointsContainer.name + c.playWithWorldFreeze + c.usePathfindingIfAvailable);
        var root = new GameObject("root").transform;
        new GameObject("A").transform.SetParent(root);
        new GameObject("B").transform.SetParent(root);
        // The parent is saved by reference: saved under A, moved to B, and the load must put it
        // back under A.
        Trip<Transform>(typeof(SavingInstance_ParentRef), (c, on) => c.SetParent(root.Find(on ? "A" : "B")), c => c.parent.name);
        Trip<JournalMgr>(typeof(SavingInstance_Journal), (c, on) => { c.currentMission = on ? "ID0001" : ""; c.currentChapter = on ? 2 : 0; c.linesHistory.Clear(); if (on) c.linesHistory.Add(new JournalMgr.JournalHistoryElement("a: ", "ID0002", "")); },
            c => c.currentMission + c.currentChapter + string.Join(",", c.linesHistory.Select(h => h.prefix + h.id)), JournalMgr.GetInstance());
    }

    [Fact]
    public void The_load_list_labels_a_save_whose_stamp_has_no_chapter()
    {
        var (save, _) = Start();
        // The second Save argument is the stamp shown in the list; neither stamp holds a chapter,
        // and each label shows key ID0809 and the stamp passed through localization, with ID1105
        // added after the stamp 1.
        save.Save(Path.Combine(Folder, "report.sav"), "BUGREPORT SAVE FILE");
        save.Save(Path.Combine(Folder, "short.sav"), "1");
        // cb_LoadList fills uiSavesList with Text elements whose strings are read back below.
        MenuMgr.GetInstance().cb_LoadList();
        var labels = MenuMgr.GetInstance().uiSavesList.GetComponentsInChildren<UnityEngine.UI.Text>().Select(t => t.text).ToArray();
        Assert.Contains("No localization for: ID0809 No localization for: BUGREPORT SAVE FILE", labels);
        Assert.Contains("No localization for: ID0809 No localization for: 1 No localization for: ID1105", labels);
    }
}
