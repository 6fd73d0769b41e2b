// The scenes of the build, made in code on the stand-in engine: the objects, components and references that the
// game's code needs in the intro scene and the game scene, with blank placeholders for the art. No level content.
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>Starts the build's first scene, as the player does.</summary>
    public static void Start()
    {
        // Scene indices follow this order: 0 is "0_intro", 1 is "1_game" and 2 is "credits", and
        // Build, which Program sets as Engine.SceneLoader, maps each index to its builder.
        Engine.Scenes = new[] { "0_intro", "1_game", "credits" };
        // The intro is built directly here, between BeginScene and EndScene, instead of through
        // the SceneLoader.
        Engine.BeginScene();
        Build(0, "0_intro");
        Engine.EndScene();
    }

    public static void Build(int index, string name)
    {
        // The name is not read; only the index picks the scene, so any index other than 0 or 1
        // builds the credits, e.g. 2 or an out-of-range 5.
        if (index == 0) Intro(); else if (index == 1) Game(); else Credits();
    }

    static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        // A null parent leaves the object at the root; SetParent with false keeps its local
        // position, rotation and scale instead of its world ones.
        if (parent) go.transform.SetParent(parent, false);
        // The active flag is set after parenting, so an inactive object, such as the prefabs
        // holder in Game, is already in place when it is switched off.
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Same as Obj but returns the one component it adds, e.g. Add&lt;Canvas&gt;("ui_mainhud")
    /// gives the HUD canvas at the root.
    /// </summary>
    static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component { return Obj(name, parent, active).AddComponent<T>(); }

    static T Ui<T>(string name, Transform parent, bool active = true) where T : Component
    {
        // The RectTransform is given at construction, so the UI component added next sits on a
        // rect from the start; unlike Obj, parent is used without a null check, so callers pass
        // one.
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go.AddComponent<T>();
    }

    static Button Btn(string name, Transform parent, UnityEngine.Events.UnityAction onClick, bool active = true)
    {
        var b = Ui<Button>(name, parent, active);
        // The label's text equals the object name, e.g. "btnQuit"; while the button is active, the
        // host prints it as "[text] Text: btnQuit" once it has stayed unchanged for 25 frames,
        // since the child Text is named "Text".
        Ui<Text>("Text", b.transform).text = name;
        // A null onClick leaves the button without a listener; the menu passes null for its
        // inactive list-item templates (saveItem, profileItem, controlItem).
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }

    static UnityEngine.EventSystems.EventSystem AddEventSystem()
    {
        // Program reads EventSystem.current each frame to print the selected object; Intro and
        // Game each build one here.
        var es = Add<UnityEngine.EventSystems.EventSystem>("EventSystem");
        es.gameObject.AddComponent<UnityEngine.EventSystems.StandaloneInputModule>();
        es.gameObject.AddComponent<EvSysMovementKeyNavigation>();
        return es;
    }

    /// <summary>The intro: the disclaimer, the consent panel on a first run, two loaders, then the narrated frames.</summary>
    static void Intro()
    {
        // The intro gets its own InputManager with the full default button table.
        AddInputManager(new GameObject("InputManager"));
        var es = AddEventSystem();
        Add<startupSettingMgr>("startupSettingMgr");
        Add<GoogleAnalyticsMgr>("GoogleAnalyticsMgr").gameName = "game";
        var canvas = Add<Canvas>("Canvas").transform;
        var intro = Add<IntroMgr>("IntroMgr");
        intro.splashFrame = Ui<Image>("splashFrame", canvas);
        intro.crossfadeImage = Ui<Image>("crossfadeImage", canvas);
        intro.narrationTxt = Ui<Text>("narration", canvas);
        intro.stillframeObject = Ui<Image>("stillframe", canvas).gameObject;
        // The two loaders and the two size references start hidden, while the splash, loading
        // screen and disclaimer start shown.
        intro.loaderObject = Ui<Image>("loader", canvas, false).gameObject;
        intro.secondLoadingObject = Ui<Image>("secondLoader", canvas, false).gameObject;
        intro.loadingScreen = Ui<Image>("loadingScreen", canvas).gameObject;
        // The loading text carries uiLocLine, added first, and a Text on the same object.
        Ui<uiLocLine>("loadingText", intro.loadingScreen.transform).gameObject.AddComponent<Text>();
        intro.disclaimer = Ui<Image>("disclaimer", canvas).gameObject;
        // The music object starts inactive and is handed over as a GameObject, while the narration
        // player is an AudioSource on IntroMgr itself.
        intro.musicManager = Add<AudioSource>("music", null, false).gameObject;
        intro.audioPlayer = intro.gameObject.AddComponent<AudioSource>();
        var panel = Ui<Image>("analyticsPanel", canvas).gameObject;
        var toggle = Ui<Toggle>("analyticsToggle", panel.transform);
        toggle.isOn = true;
        // Btn adds ApplyAnalyticsSetting first and the panel-hiding listener after it, so a click
        // applies the toggle's state before the panel closes.
        var ok = Btn("analyticsOk", panel.transform, intro.ApplyAnalyticsSetting);
        ok.onClick.AddListener(() => panel.SetActive(false));
        // Toggle and OK lead to each other up and down, with no wrap: up from the toggle and down
        // from OK lead nowhere.
        Chain(new Selectable[] { toggle, ok });
        // OK is selected first, so an immediate submit accepts the toggle as it stands, on by
        // default.
        es.firstSelectedGameObject = ok.gameObject;
        intro.analyticsPanel = panel;
        intro.stripeAnimationObj = Ui<Image>("stripes", canvas).gameObject;
        intro.frameAnimationObj = Ui<Image>("flashing", canvas).gameObject;
        intro.normalSize = Ui<Image>("normalSize", canvas, false).GetComponent<RectTransform>();
        intro.fullscreenSize = Ui<Image>("fullscreenSize", canvas, false).GetComponent<RectTransform>();
        // Two frames with blank images and 1.5 s durations; only the second sets useFullscreen.
        intro.sequence = new[]
        {
            new IntroMgr.Frame { image = new Sprite(), narration = "intro_01", duration = 1.5f },
            new IntroMgr.Frame { image = new Sprite(), narration = "intro_02", duration = 1.5f, useFullscreen = true },
        };
        // At 0.02 s per letter, 50 letters take 1 s.
        intro.typeLetterDuration = 0.02f;
        intro.disclaimerduration = 1f;
        intro.loaderDuration = 1.5f;
        intro.secloadDuration = 2f;
    }

    /// <summary>The setups the code names (new game, the end-of-level triggers, DaynightMgr.ChooseDay's patterns).</summary>
    public static readonly string[] SetupNames = { "Setup001", "Setup002", "Setup003", "Setup005_day", "Setup005_night", "Setup008", "Setup010", "Setup012", "Setup013", "Setup015", "Setup016", "Setup017", "Setup018" };

    /// <summary>The game scene: the managers, the player, the HUD and the main menu, open on start.</summary>
    static void Game()
    {
        // The game scene makes its own InputManager and EventSystem again, with the same default
        // bindings as the intro.
        AddInputManager(new GameObject("InputManager"));
        AddEventSystem();
        var managers = Obj("Managers").transform;
        Add<MenuStacking>("MenuStacking", managers);
        Add<SavingManager>("SavingManager", managers);
        // Each entry of SetupNames becomes a child whose setupChapterIndex is its position, e.g.
        // "Setup005_night" gets 4; the returned SetupManager is handed to DebugMgr below, so this
        // call must come first.
        var setupMgr = AddSetups(managers);
        // A set (blank clips) for each sound name the game's code plays.
        AddAudio("AudioMgr", AudioMgr.VolumeType.Sfx, "invalid_action", "item_use_correct", "detect", "fireballhit", "button", "victimZoom", "use",
            "telekinesis", "telekDone", "speech_Normal", "pickup", "notification", "mindcontrol1", "mindcontrol2", "memoryerase", "lock_open",
            "inspect", "heartbeat", "flashlight", "extinguisher", "cross_turn", "combustion", "combine", "charleshit", "camera", "break_generic", "Gunshot");
        AddMusic(new AudioClip { name = "music" });
        // uiSoundSys and the other managers added with managers as parent go under Managers, while
        // AudioMgr, the music and PowerMgr stay at the root.
        var sounds = Add<uiSoundSys>("uiSoundSys", managers);
        sounds.selectionChangeClip = new AudioClip { name = "ui_select" };
        sounds.submitClip = new AudioClip { name = "ui_submit" };
        Add<QuickReportMgr_internalGUI>("QuickReportMgr", managers).gameObject.AddComponent<QRMcompanion_Lucius2D>();
        Add<DebugMgr_internalGui>("DebugMgr", managers).gameObject.AddComponent<DebugMgr>().setupMgr = setupMgr;
        AddPowerMgr();
        var hud = Add<Canvas>("ui_mainhud").transform;
        var prefabs = Obj("prefabs", null, false).transform;
        // Player already adds Telekinesis, and AddPowers adds it only when missing, so the player
        // ends with one; the saving comes after AddPowers, as AddPlayerSaving's allowed features
        // expect.
        var player = Player(Vector3.zero, hud);
        AddPowers(player, prefabs, hud);
        AddPlayerSaving(player);
        // No rooms are passed, so Rooms builds its default two: Hall on Floor1 and Attic on
        // Floor2, each 10 by 10 around the origin.
        var rooms = Rooms(player.transform);
        // The camera must exist before AddDayNight, which finds it by the MainCamera tag and takes
        // its RTT_NightMgr.
        var cam = AddMainCamera(player.transform).gameObject;
        cam.AddComponent<BrightnessPostProcess>();
        var crt = cam.AddComponent<RetroPostProcess>();
        // Each retro setting gets a one-entry array, so all six arrays have the same length of 1.
        crt.set_scanlinesScale = new[] { 1000f }; crt.set_scanlinesAlpha = new[] { 0.05f }; crt.set_colorOffsets = new[] { new Vector3(-1, 1, 0) };
        crt.set_colorSpeeds = new[] { Vector3.one }; crt.set_noiseScale = new[] { 500f }; crt.set_noiseStrength = new[] { 0.5f };
        AddDayNight();
        AddMessageMgr(hud);
        AddDialogMgr(hud);
        // A blank kill page for each chapter: the journal opens on the current chapter's page.
        AddJournal(hud, SetupNames.Select(n => new JournalMgr.KillPage { victimName = "", hints = new string[0], riddle = "" }).ToArray(), new JournalMgr.Chore[0]);
        // Achievements go under Managers with the other managers, not on the HUD.
        AddAchievements(managers);
        AddHealthBar(hud);
        // The lobby is the first ActivationTrigger found under the room layout; with the default
        // rooms that is Floor1's Hall. Floor1 to Floor3 can be browsed, and Blueprint is passed as
        // the floor that locks navigation.
        AddMap(hud, rooms.GetComponentInChildren<ActivationTrigger>(), new[] { "Floor1", "Floor2", "Floor3", "Blueprint" }, new[] { "Floor1", "Floor2", "Floor3" }, "Blueprint");
        AddGameOver(hud);
        // The cutscene player lives on an Image under the HUD; its video frame and background
        // start hidden.
        AddFullMotionVideo(Ui<Image>("FullMotionVideo", hud).gameObject);
        // The icon templates go under the same inactive prefabs holder as the fireball template.
        AddHudIconSpawner(hud, prefabs);
        AddPowerHud(hud);
        // The main menu is built last, as a MenuMgr under the HUD canvas.
        Menu(Add<MenuMgr>("MainMenu", hud));
    }

    static uiListSelector Selector(string name, Transform parent)
    {
        // The row's navigable part is its label, which Menu chains; the left and right buttons
        // step the value through SelectLeft and SelectRight, and both carry
        // uiOverrideSubmitAsChange.
        var row = Ui<uiListSelector>(name, parent);
        // The label is a Selectable so navigation can land on it; its Text sits on the same
        // object.
        var label = Ui<Selectable>(name + "_value", row.transform);
        label.gameObject.AddComponent<Text>();
        row.label = label;
        row.left = Btn("left", row.transform, row.SelectLeft);
        row.right = Btn("right", row.transform, row.SelectRight);
        row.left.gameObject.AddComponent<uiOverrideSubmitAsChange>();
        row.right.gameObject.AddComponent<uiOverrideSubmitAsChange>();
        return row;
    }

    static uiNumberSliderField Slider(string name, Transform parent, float min, float max, float step)
    {
        // With step 0.1, brightness from -1 to 1 spans 21 values and each volume from 0 to 1 spans
        // 11.
        var f = Ui<uiNumberSliderField>(name, parent);
        f.min = min; f.max = max; f.step = step;
        // The value text is a child named after the field plus "_value".
        f.valueRepresentationField = Ui<Text>(name + "_value", f.transform);
        return f;
    }

    static void Chain(IList<Selectable> rows)
    {
        // Links rows top to bottom in list order: the first row has no up target and the last no
        // down target, so unlike WorldChain nothing wraps; a single row gets neither, and an empty
        // list sets nothing.
        for (int i = 0; i < rows.Count; i++)
        {
            var nav = new Navigation { mode = Navigation.Mode.Explicit };
            nav.selectOnUp = i > 0 ? rows[i - 1] : null;
            nav.selectOnDown = i < rows.Count - 1 ? rows[i + 1] : null;
            rows[i].navigation = nav;
        }
    }

    /// <summary>The main menu's panels and widgets, wired as MenuMgr's fields and callbacks need.</summary>
    static void Menu(MenuMgr m)
    {
        // The root stays active and keeps uiRetainSelection, while every panel below starts
        // inactive, so no panel shows until MenuMgr activates one.
        var root = Ui<Image>("ui_menuRoot", m.transform).transform;
        m.ui_menuRoot = root.gameObject;
        root.gameObject.AddComponent<uiRetainSelection>();
        var top = Ui<Image>("ui_topPanel", root, false).transform;
        m.ui_topPanel = top.gameObject;
        // Each top-panel button calls its MenuMgr callback; Resume calls CloseMenu directly, and
        // Options, Controls and Quit are not kept in fields.
        m.btnContinue = Btn("btnContinue", top, m.cb_Continue).gameObject;
        m.btnNewGame = Btn("btnNewGame", top, m.cb_NewGame).gameObject;
        m.btnResume = Btn("btnResume", top, m.CloseMenu).gameObject;
        m.btnLoad = Btn("btnLoad", top, m.cb_LoadList).gameObject;
        m.btnProfiles = Btn("btnProfiles", top, m.cb_Profiles).gameObject;
        Btn("btnOptions", top, m.cb_Options);
        Btn("btnControls", top, m.cb_Controls);
        m.btnMainMenu = Btn("btnMainMenu", top, m.cb_MainMenu).gameObject;
        Btn("btnQuit", top, m.cb_Quit);
        m.uiProfileText = Ui<Text>("uiProfileText", top).gameObject;
        // The profile line holds a single Var element and nothing else.
        m.uiProfileText.AddComponent<uiLocLine>().elements = new[] { new uiLocLine.Element { type = uiLocLine.Element.ElmType.Var } };

        var load = Ui<Image>("ui_loadPanel", root, false).transform;
        m.ui_loadPanel = load.gameObject;
        m.uiSavesList = Ui<uiPagedListController>("uiSavesList", load);
        // The back button returns through OpenMenu; its navigation is explicit with no targets,
        // and the list's ui_prefGuideLayoutUpSel sends down-selection to it.
        m.uiSavesList.moveUppableBottomRow = new Selectable[] { Btn("btnBack", load, m.OpenMenu) };
        m.uiSavesList.moveUppableBottomRow[0].navigation = new Navigation { mode = Navigation.Mode.Explicit };
        m.uiSavesList.gameObject.AddComponent<ui_prefGuideLayoutUpSel>().downSelectionTarget = m.uiSavesList.moveUppableBottomRow[0];
        m.uiSavesList.pageCount = Ui<Text>("pageCount", load);
        // The save item template is an inactive button without a listener, carrying uiSaveItem.
        m.saveItemPrefab = Btn("saveItem", load, null, false).gameObject;
        m.saveItemPrefab.AddComponent<uiSaveItem>();

        var profiles = Ui<Image>("ui_profilesPanel", root, false).transform;
        m.ui_profilesPanel = profiles.gameObject;
        m.uiProfilesContainer = Ui<Image>("uiProfilesContainer", profiles).transform;
        m.uiProfilesCancel = Btn("uiProfilesCancel", profiles, m.OpenMenu);
        m.uiProfilesCancel.navigation = new Navigation { mode = Navigation.Mode.Explicit };
        m.uiProfilesContainer.gameObject.AddComponent<ui_prefGuideLayoutUpSel>().downSelectionTarget = m.uiProfilesCancel;
        var pItem = Btn("profileItem", profiles, null, false);
        var pi = pItem.gameObject.AddComponent<uiProfileItem>();
        // The true includes inactive objects: the template is inactive, so without it no label
        // would be found; the toggle added after carries no Text, so the label is the button's own
        // "Text" child.
        pi.label = pItem.GetComponentInChildren<Text>(true);
        pi.toggle = Ui<Toggle>("toggle", pItem.transform);
        m.profileItemPrefab = pItem.gameObject;

        var name = Ui<Image>("ui_profileNamePanel", root, false).transform;
        m.ui_profileNamePanel = name.gameObject;
        m.uiProfileNameField = Ui<InputField>("uiProfileNameField", name);
        m.uiProfileNameField.textComponent = Ui<Text>("nameText", m.uiProfileNameField.transform);
        Btn("btnNameOk", name, m.cb_ProfileNameConfirm);
        // Chains the name field and OK in hierarchy order; true again because the panel is
        // inactive.
        Chain(name.GetComponentsInChildren<Selectable>(true));

        var opt = Ui<Image>("ui_optionsPanel", root, false).transform;
        m.ui_optionsPanel = opt.gameObject;
        // Apply heads the options list, and Sel and Sld append each widget as it is made, so
        // navigation follows creation order.
        var rows = new List<Selectable> { Btn("btnApply", opt, m.cb_OptionsApply) };
        uiListSelector Sel(string n) { var r = Selector(n, opt); rows.Add(r.label); return r; }
        uiNumberSliderField Sld(string n, float min, float max, float step) { var r = Slider(n, opt, min, max, step); rows.Add(r); return r; }
        m.opt_resolution = Sel("opt_resolution"); m.opt_quality = Sel("opt_quality"); m.opt_fullscreen = Sel("opt_fullscreen"); m.opt_vsync = Sel("opt_vsync");
        m.opt_brightness = Sld("opt_brightness", -1f, 1f, 0.1f); m.opt_contrast = Sld("opt_contrast", 0f, 2f, 0.1f);
        m.opt_sound = Sel("opt_sound"); m.opt_soundVolume = Sld("opt_soundVolume", 0f, 1f, 0.1f);
        m.opt_music = Sel("opt_music"); m.opt_musicVolume = Sld("opt_musicVolume", 0f, 1f, 0.1f);
        m.opt_authLvlSounds = Sel("opt_authLvlSounds"); m.opt_language = Sel("opt_language");
        m.opt_retroCamera = Sel("opt_retroCamera"); m.opt_retroNight = Sel("opt_retroNight"); m.opt_retroCRT = Sel("opt_retroCRT"); m.opt_retroRoomTransition = Sel("opt_retroRoomTransition");
        m.opt_teddyBears = Sel("opt_teddyBears"); m.opt_analytics = Sel("opt_analytics");
        // Nineteen rows: Apply, 14 selector labels and 4 sliders; up from Apply and down from
        // opt_analytics lead nowhere.
        Chain(rows);

        var controls = Ui<Image>("ui_controlsPanel", root, false).transform;
        m.ui_controlsPanel = controls.gameObject;
        var reset = Btn("btnResetControls", controls, m.cb_ResetControls);
        // Reset has explicit navigation with no targets; the container's upSelectionTarget points
        // back at it.
        reset.navigation = new Navigation { mode = Navigation.Mode.Explicit };
        m.uiControlsContainer = Ui<Image>("uiControlsContainer", controls).transform;
        m.uiControlsContainer.gameObject.AddComponent<ui_prefGuideLayoutUpSel>().upSelectionTarget = reset;
        var cItem = Btn("controlItem", controls, null, false);
        // Two key fields per control row, key then pad, match the keyboard and gamepad columns of
        // Buttons.
        cItem.gameObject.AddComponent<InputElementContainer>().keyField = new[] { Ui<Text>("key", cItem.transform), Ui<Text>("pad", cItem.transform) };
        m.controlItemPrefab = cItem.gameObject;

        // The message box starts inactive under MenuMgr itself, beside the root rather than inside
        // it.
        var msg = Ui<uiTriggerMainMenuMessage>("uiMessage", m.transform, false);
        msg.gameObject.AddComponent<TimedDisable>();
        msg.title_full = Ui<Text>("title_full", msg.transform);
        msg.title_crop = Ui<Text>("title_crop", msg.transform);
        // Each message button carries its Text on its own object, not in a child as Btn makes it.
        msg.btn1 = Ui<Button>("btn1", msg.transform); msg.btn1.gameObject.AddComponent<Text>();
        msg.btn2 = Ui<Button>("btn2", msg.transform); msg.btn2.gameObject.AddComponent<Text>();
        Chain(new Selectable[] { msg.btn1, msg.btn2 });
        m.uiMessage = msg;
        m.quitQuestion = "quit_question"; m.quitYes = "quit_yes"; m.quitNo = "quit_no";
    }

    /// <summary>The default key binding (keyboard column, gamepad column) of every button the game asks InputManager for.</summary>
    static readonly (string name, KeyCode key, KeyCode pad, string axis, bool positive)[] Buttons =
    {
        ("Use", KeyCode.E, KeyCode.JoystickButton0, "", true),
        ("Move Right", KeyCode.D, KeyCode.None, "L Horizontal", true),
        ("Move Left", KeyCode.A, KeyCode.None, "L Horizontal", false),
        ("Move Up", KeyCode.W, KeyCode.None, "L Vertical", false),
        ("Move Down", KeyCode.S, KeyCode.None, "L Vertical", true),
        ("Telekinesis", KeyCode.Alpha1, KeyCode.JoystickButton2, "", true),
        ("Mind control", KeyCode.Alpha2, KeyCode.JoystickButton3, "", true),
        ("Memory erase", KeyCode.Alpha3, KeyCode.JoystickButton1, "", true),
        ("Combustion", KeyCode.Alpha4, KeyCode.JoystickButton5, "", true),
        ("Toggle Inventory", KeyCode.I, KeyCode.JoystickButton6, "", true),
        ("Map", KeyCode.M, KeyCode.None, "D Pad Y", false),
        ("Journal", KeyCode.Tab, KeyCode.None, "D Pad Y", true),
        ("Target Up", KeyCode.UpArrow, KeyCode.None, "R Vertical", false),
        ("Target Right", KeyCode.RightArrow, KeyCode.None, "R Horizontal", true),
        ("Target Left", KeyCode.LeftArrow, KeyCode.None, "R Horizontal", false),
        ("Target Down", KeyCode.DownArrow, KeyCode.None, "R Vertical", true),
        ("Targeting", KeyCode.T, KeyCode.JoystickButton4, "", true),
        ("Mount", KeyCode.R, KeyCode.JoystickButton9, "", true),
        ("Use Flashlight", KeyCode.F, KeyCode.JoystickButton8, "", true),
        ("Quick save", KeyCode.F5, KeyCode.None, "", true),
        ("Quick load", KeyCode.F9, KeyCode.None, "", true),
    };

    /// <summary>
    /// Each call appends the 21 rows of Buttons to buttonList in table order; index 0 of bcode,
    /// axis and axisSidePositive is the keyboard column and index 1 the gamepad column. E.g. "Move
    /// Left" gets bcode {A, None}, axis {"", "L Horizontal"} and sides {true, false}, the negative
    /// side of that axis.
    /// </summary>
    public static InputManager AddInputManager(GameObject go)
    {
        var im = go.AddComponent<InputManager>();
        // keyID starts empty for every button, and the keyboard column never has an axis and
        // always counts as positive.
        foreach (var b in Buttons)
            im.buttonList.Add(new CustomButton { name = b.name, keyID = "", bcode = new[] { b.key, b.pad }, axis = new[] { "", b.axis }, axisSidePositive = new[] { true, b.positive } });
        return im;
    }
}
