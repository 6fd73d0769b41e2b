/*
 * Provides developer tools that unlock from a typed key sequence outside debug builds. Once
 * unlocked, Update handles hotkeys for cycling setups and resolutions, toggling the cursor flag
 * and the interface, and click-to-pathfind. The methods taking an int window id draw IMGUI
 * windows. Their toggles set the show* flags and the other fields that Update and the companion
 * DebugMgr_internalGui read. Setups are the children of setupMgr's transform, taken in sibling
 * order and addressed by name.
 */
using UnityEngine;

using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DebugMgr : MonoBehaviour
{
    /// <summary>
    /// The first active child of this transform is the current setup, and its neighbours by index
    /// are the previous and next setups.
    /// </summary>
    public SetupManager setupMgr;

    private static DebugMgr instance = null;
    public KeyCode previousSetup = KeyCode.O;
    public KeyCode nextSetup = KeyCode.P;
    public KeyCode resoCycle = KeyCode.K;

    public KeyCode displayInterface = KeyCode.L;
    public KeyCode cursorToggleKey = KeyCode.J;
    /// <summary>
    /// The characters a player must type, in order, to enable debug features in a non-debug build.
    /// </summary>
    public string allowDebugConsole = "cheat";
    public bool DrawFrametimes { get; set; }
    public bool FrametimeFullscreen { get; set; }
    /// <summary>
    /// Stored as a float, but the GUI edits it only through integer parsing.
    /// </summary>
    private float _ftSamples = 600f;
    public float FrametimeSamplesCount
    {
        get
        {
            return _ftSamples;
        }
        set
        {
            _ftSamples = value;
        }
    }

    private bool interfaceOpen = false;
    private bool displayListOfSetups = false;
    private bool displayListOfItems = false;
    private bool showOpenMenusList = false;
    private bool runStartupScripts = true;
    private bool showObjCounter = false;
    /// <summary>
    /// Set by the "Pathfind route" button or by holding N. The next left mouse press clears it and
    /// sends the player toward the clicked point.
    /// </summary>
    private bool _isPendingPathfind = false;

    private string itemAddStr = string.Empty;
    private string objCounterStr = string.Empty;
    private string unlockSeq = string.Empty;

    private DebugMgr_internalGui internGui;

    public bool DebugInterfaceOpen
    {
        get { return interfaceOpen; }
    }

    public bool ForceCursorVisible { get; private set; }



    ///////

    public static DebugMgr GetInstance()
    {
        if (instance == null) instance = FindObjectOfType<DebugMgr>();
        return instance;
    }
    protected virtual void OnDestroy()
    {
        if (instance == this) instance = null;
    }

    private void Awake()
    {
        // Each Awake overwrites the static reference, so the instance that awoke last wins.
        instance = this;
    }


    private static bool _debugAllowed = false;
    public static bool DebugAllowed
    {
        get
        {
            // Debug builds are always allowed. Otherwise the static flag, once set by the unlock
            // sequence, stays true until the domain reloads.
            return Debug.isDebugBuild || _debugAllowed;
        }
        private set
        {
            _debugAllowed = value;
        }
    }

    /// <summary>
    /// Peels off whole hours, then whole minutes, and rounds the remaining seconds. For example,
    /// 3725.6 becomes 1 hour with 125.6 left, then 2 minutes with 5.6 left, giving "1h 2m 6s". Zero
    /// hours or minutes are omitted, and seconds always appear.
    /// </summary>
    string ParseTime(float t)
    {
        int h = 0;
        int m = 0;

        while (t >= 3600)
        {
            h++;
            t -= 3600;
        }

        while (t >= 60)
        {
            m++;
            t -= 60;
        }

        string outStr = string.Empty;
        if (h > 0) outStr += h + "h ";
        if (m > 0) outStr += m + "m ";
        outStr += Mathf.Round(t) + "s";
        return outStr;
    }

    private Vector2 scrollPos;
    private Vector2 saveScrollPos;
    public bool showSaveHistoryDebug { get; private set; }
    public void SaveHistoryWindowFunc(int winID)
    {
        saveScrollPos = GUILayout.BeginScrollView(saveScrollPos);
        GUILayout.Label(SavingManager.GetInstance().GetSaveHistory());
        GUILayout.EndScrollView();
    }

    public bool showAudioDebug { get; private set; }
    public void AudioDebugWindowFunc(int winID)
    {
        if (AudioMgr.GetInstance())
        {
            AudioSource[] sources = AudioMgr.GetInstance().AudioSourcesArray;
            if (sources != null)
            {
                for (int i = 0; i < sources.Length; i++)
                {
                    // Skips missing or destroyed sources but keeps the 1-based index, so gaps in
                    // the numbering show which slots are empty.
                    if (!sources[i]) continue;
                    GUILayout.Toggle(sources[i].isPlaying, "#" + (i + 1) + ": " + (sources[i].clip ? sources[i].clip.name : "No clip"));
                }
            }
        }

        if (InGameMusicSys.GetInstance())
        {
            AudioSource ms = InGameMusicSys.GetInstance().MusicAudioSource;
            if (ms)
            {
                GUILayout.Toggle(ms.isPlaying, "Music:" + (ms.clip ? ms.clip.name : "No music"));
                if (ms.clip)
                {
                    GUILayout.Label("Pos: " + Mathf.Round(ms.time) + "/" + Mathf.Round(ms.clip.length));
                    GUILayout.Label("Vol: " + ms.volume +
                                    (InGameMusicSys.GetInstance().IsCrossFading ? " [CROSSFADING]" : string.Empty) +
                                    (InGameMusicSys.GetInstance().isMuted ? " [MUTE]" : string.Empty));
                }
            }
        }

        GUILayout.Label("Player footstep material: " + FootstepMaterialSys.GetCurrentMaterialAtPosition(Movement.GetInstance().transform.position));
    }

    public bool showJoystickDebug { get; private set; }
    public void JoystickDebugWindowFunc(int winID)
    {
        GUILayout.Label("Joystick list:");
        var joysticks = Input.GetJoystickNames();
        for(int i=0; i<joysticks.Length; i++)
        {
            GUILayout.Label(joysticks[i]);
        }
        if (joysticks.Length == 0)
        {
            GUILayout.Label("<No gamepads connected>");
        }
    }

    public void InterfaceWindowFunc(int winID)
    {
        // The vertical scrollbar is always shown. The view is 130 wide and fills the screen height
        // minus 30.
        scrollPos = GUILayout.BeginScrollView(scrollPos, false, true,
                                              GUILayout.Width(130), GUILayout.Height(Screen.height-30));

        GUILayout.Label("Runtime: " + Application.unityVersion.ToString());
        GUILayout.Label("Version: " + uiVersionString.GetVersion());
        // Uses the smoothed deltaTime from Update. At a steady 0.02 s per frame, it converges to
        // 0.02 and shows 50.
        GUILayout.Label("FPS: " + (Mathf.Floor(1 / deltaTime)));

        DrawFrametimes = GUILayout.Toggle(DrawFrametimes, "Draw frametimes");
        if (DrawFrametimes)
        {
            GUILayout.BeginHorizontal();
                GUILayout.Label("Samples:", GUILayout.Width(60));
                int parsedSamples;
                // The field shows the current count. Only a successful parse of a different value
                // resets the graph and stores it, so redrawing the same value never clears the
                // samples.
                bool succ = int.TryParse(GUILayout.TextField(FrametimeSamplesCount.ToString()), out parsedSamples);
                if (succ && parsedSamples != FrametimeSamplesCount) { // prevent needless clearing
                    internGui.ResetFrametimeGraph();
                    FrametimeSamplesCount = parsedSamples;
                }
            GUILayout.EndHorizontal();
            FrametimeFullscreen = GUILayout.Toggle(FrametimeFullscreen, "Enlarge");

            GUILayout.BeginHorizontal();
                GUILayout.Label("TrgFPS:", GUILayout.Width(60));
                int parsedFrameRate;
                // Any integer that parses is written back on every GUI pass, including the
                // unchanged current value.
                succ = int.TryParse(GUILayout.TextField(Application.targetFrameRate.ToString()), out parsedFrameRate);
                if (succ)
                {
                    Application.targetFrameRate = parsedFrameRate;
                }
            GUILayout.EndHorizontal();
        }

        GUILayout.Label("Cycle setups");
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Prev.")) ActivatePrevSetup();
        if (GUILayout.Button("Next")) ActivateNextSetup();
        GUILayout.EndHorizontal();
        displayListOfSetups = GUILayout.Toggle(displayListOfSetups, "List setups");
        if (displayListOfSetups)
        {
            for (int i = 0; i < setupMgr.transform.childCount; i++)
            {
                // Each button activates its setup by child name, honouring the "Run startup
                // scripts" toggle.
                if (GUILayout.Button(setupMgr.transform.GetChild(i).name))
                    setupMgr.ActivateSetup(setupMgr.transform.GetChild(i).name, runStartupScripts);
            }
        }
        runStartupScripts = GUILayout.Toggle(runStartupScripts, "Run startup scripts");

        GUILayout.BeginHorizontal(); // ITEM ADD
        itemAddStr = GUILayout.TextField(itemAddStr,GUILayout.Width(70));
        if (GUILayout.Button("Add item",GUILayout.Width(60)))
        {
            if (Inventory.GetInstance()) Inventory.GetInstance().AddItem(itemAddStr);
            // The text field is cleared whether or not an Inventory existed.
            itemAddStr=string.Empty;
        }
        GUILayout.EndHorizontal();

        displayListOfItems = GUILayout.Toggle(displayListOfItems, "List items");
        if (displayListOfItems)
        {
            if (GUILayout.Button("Flashlight",GUILayout.Width(120)))
            {
                if (Inventory.GetInstance()) Inventory.GetInstance().AddItem("inv_item_ChargedFlashlight");
            }
        }

        if (GUILayout.Button("Clear all PlayerPrefs"))
        {
            PlayerPrefs.DeleteAll();
        }

        if (GUILayout.Button("Remove achievements"))
        {
            AchievementsMgr.GetInstance().ClearAchievements();
        }

        if (GUILayout.Button("Turbo speed")) // admit it, you too use this.
        {
            if (Movement.GetInstance())
            {
                Movement.GetInstance().speed = 6f;
                Movement.GetInstance().tricycleSpeed = 12f;
            }
        }

        if (GUILayout.Button("Remove all objects"))
        {
            Destroy(StaticRoomBinding.GetInstance().transform.parent.gameObject);
        }

        if (GUILayout.Button("Reset"))
        {
            MenuMgr[] menus = FindObjectsOfType<MenuMgr>();
            // Removes every MenuMgr component immediately in this frame, rather than at the end of
            // the frame as Destroy would, before the intro scene loads.
            for (int i = menus.Length - 1; i >= 0; i--)
            {
                MenuMgr m = menus[i];
                DestroyImmediate(m);
            }

            SceneManager.LoadScene("0_intro");
        }

        if (GUILayout.Button("Debug sceneswap"))
        {
            SceneManager.LoadScene("4_emptyTest");
        }

        if (GUILayout.Button("Pathfind route"))
        {
            _isPendingPathfind = true;
        }

        if (GUILayout.Button("Fill inventory"))
        {
            // Uses reflection to collect every concrete subclass of Inventory_Item in its
            // assembly. Each is then added by type, passing false.
            var typesQ = from myType in Assembly.GetAssembly(typeof(Inventory_Item)).GetTypes()
                         where myType.IsClass && !myType.IsAbstract && myType.IsSubclassOf(typeof(Inventory_Item))
                         select myType;

            foreach (var itemType in typesQ)
            {
                Inventory.GetInstance().AddItem(itemType, false);
            }
        }

        showObjCounter = GUILayout.Toggle(showObjCounter, "Show object counter");
        if (showObjCounter)
        {
            GUILayout.BeginHorizontal();
            objCounterStr = GUILayout.TextField(objCounterStr, GUILayout.Width(70));
            // Type.GetType resolves plain names only for types in the calling assembly or
            // mscorlib. Other types need an assembly-qualified name, and an unresolved name shows
            // "NULL".
            System.Type tp = System.Type.GetType(objCounterStr);
            string countStr = "NULL";
            // FindObjectsOfTypeAll also counts inactive objects and loaded assets, not just active
            // scene objects.
            if (tp != null) countStr = Resources.FindObjectsOfTypeAll(tp).Length.ToString();
            GUILayout.Label(countStr, GUILayout.Width(60));
            GUILayout.EndHorizontal();
        }

        showAudioDebug = GUILayout.Toggle(showAudioDebug, "Show audio debug");
        showJoystickDebug = GUILayout.Toggle(showJoystickDebug, "Show gamepad debug");
        showSaveHistoryDebug = GUILayout.Toggle(showSaveHistoryDebug, "Show save history");

        FullMotionVideo.GetInstance().ForceSkipAll = GUILayout.Toggle(FullMotionVideo.GetInstance().ForceSkipAll, "Skip all cutscenes");
        if (GUILayout.Button("Skip CS segment"))
        {
            // Cancels every sequencer that is currently playing and logs its index in the found
            // array.
            AnimationSequencerSys[] asq=FindObjectsOfType<AnimationSequencerSys>();
            for (int i = 0; i < asq.Length; i++)
            {
                if (asq[i].IsPlaying)
                {
                    Debug.Log(i+ ") "+ asq[i]);
                    asq[i].CancelSequencePlayback();
                }
            }
        }

        GUILayout.Label("Time: " + ParseTime(Time.time));
        GUILayout.Label("Target: " + TargetingMgr.GetInstance().GetCurrentTargetName());
        GUILayout.Label("TK is active:" + Movement.GetInstance().GetComponent<Telekinesis>().isLevitating);

        showOpenMenusList = GUILayout.Toggle(showOpenMenusList, "List open menus");
        if (showOpenMenusList)
        {
            List<string> lst = MenuStacking.GetInstance().OpenMenusList;
            for (int i = 0; i < lst.Count; i++)
            {
                GUILayout.Label((i + 1) + ") " + lst[i]);
            }
        }

        GUILayout.Label("Chore %:");
        GUILayout.BeginHorizontal();
        int parsedChore;
        // The field shows choreProgress, and any integer that parses is written back on each pass.
        if (int.TryParse(GUILayout.TextField(JournalMgr.GetInstance().choreProgress.ToString()), out parsedChore))
            JournalMgr.GetInstance().choreProgress = parsedChore;
        GUILayout.Label(JournalMgr.GetInstance().choreUnlockCount + "/3");
        GUILayout.EndHorizontal();
        if (GUILayout.Button("Finish chores"))
        {
            JournalMgr jm = JournalMgr.GetInstance();
            if (jm)
            {
                for (int i = 0; i < jm.chores.Length; i++)
                {
                    jm.chores[i].SetStarted(true);
                    jm.chores[i].SetFinished(true);
                }
                // Finishing chores marks each chore started and finished, then forces progress to
                // 300.
                jm.choreProgress = 300;
            }
        }

        // The button comes first in the condition, so it is drawn even when no HealthBarSys
        // exists. Otherwise the control count could change between IMGUI layout and repaint
        // passes.
        if (GUILayout.Button("Zero enemy visual HP") && HealthBarSys.GetInstance())
        {
            HealthBarSys.GetInstance().Health = 0f;
        }

        if (MainCanvas)
        {
            GUILayout.Label("UI mode: " + MainCanvas.renderMode.ToString());
        }

        GUILayout.EndScrollView();
    }

    Canvas _mCanv;
    /// <summary>
    /// Looks up the "ui_mainhud" object lazily and caches its Canvas. While the cache is missing or
    /// destroyed, the lookup runs again on each access.
    /// </summary>
    private Canvas MainCanvas {
        get {
            if (!_mCanv) {
                GameObject mGo = GameObject.Find("ui_mainhud");
                if (mGo) {
                    _mCanv = mGo.GetComponent<Canvas>();
                }
            }
            return _mCanv;
        }
    }
    private void ActivatePrevSetup()
    {
        // Starts at index 1 because the first child has no predecessor, so nothing happens while
        // it is active. For example, an active child at index 2 activates index 1.
        for (int i = 1; i < setupMgr.transform.childCount; i++)
        {
            if (setupMgr.transform.GetChild(i).gameObject.activeSelf)
            {
                setupMgr.ActivateSetup(setupMgr.transform.GetChild(i - 1).gameObject.name, runStartupScripts);
            }
        }
    }

    private void ActivateNextSetup()
    {
        // The flag limits the call to one activation. If ActivateSetup makes child i+1 active, the
        // next iteration would otherwise match it and cascade on to the last child. Nothing
        // happens when the last child is active.
        bool setupActivated = false;
        for (int i = 0; i < setupMgr.transform.childCount - 1; i++)
        {
            if (setupMgr.transform.GetChild(i).gameObject.activeSelf && !setupActivated)
            {
                setupMgr.ActivateSetup(setupMgr.transform.GetChild(i + 1).gameObject.name, runStartupScripts);
                setupActivated = true;
            }
        }
    }

    private void CycleResolution()
    {
        // Matches width and height only, ignoring refresh rate, against every entry except the
        // last, then switches to the following entry. If the current size is the last entry or is
        // not listed, it falls through and wraps to entry 0. For example, with [1280x720,
        // 1920x1080] at 1920x1080, entry 0 does not match, so the resolution wraps to 1280x720.
        for (int i = 0; i < Screen.resolutions.Length - 1; i++)
        {
            if ((Screen.width == Screen.resolutions[i].width) &&
                (Screen.height == Screen.resolutions[i].height))
            {
                Screen.SetResolution(Screen.resolutions[i + 1].width,
                                     Screen.resolutions[i + 1].height, Screen.fullScreen);
                MessageMgr.GetInstance().AddMessage(
                    new MessageMgr.Message("Set resolution: " + Screen.resolutions[i + 1].ToString(), MessageMgr.MessageType.System)
                );
                return;
            }
        }
        Screen.SetResolution(Screen.resolutions[0].width, Screen.resolutions[0].height, Screen.fullScreen);
        MessageMgr.GetInstance().AddMessage(new MessageMgr.Message("Set resolution: " + Screen.resolutions[0].ToString(), MessageMgr.MessageType.System));
    }

    void Start()
    {
        // Update relies on this component being on the same GameObject.
        internGui = GetComponent<DebugMgr_internalGui>();
    }

    private float deltaTime = 0.0f;

    void Update()
    {
        // Runs every frame before the unlock check, so the graph component follows interfaceOpen
        // even while debug is locked.
        internGui.enabled = interfaceOpen;

        if (!DebugAllowed)
        {
            unlockSeq += Input.inputString;
            // Characters typed each frame are appended, and the buffer resets as soon as it stops
            // being a prefix of the sequence. For example, typing "ccheat" fails: the second "c"
            // clears the buffer, and "h" is then not a prefix either.
            if (unlockSeq.Length > allowDebugConsole.Length || allowDebugConsole.Substring(0, unlockSeq.Length) != unlockSeq) unlockSeq = string.Empty; // reset seq if mismatch
            if (allowDebugConsole == unlockSeq)
            {
                DebugAllowed = true;
                if (MessageMgr.GetInstance())
                {
                    MessageMgr.GetInstance().AddMessage(new MessageMgr.Message("Debug functionality activated.", MessageMgr.MessageType.System));
                }
            }
        }
        else
        {
            // Exponential moving average: each frame moves 10% of the way toward the newest frame
            // time.
            deltaTime += (Time.deltaTime - deltaTime) * 0.1f;


            // GetKey rather than GetKeyDown, so holding N keeps pathfinding armed until the click.
            if (Input.GetKey(KeyCode.N))
            {
                _isPendingPathfind = true;
            }

            if (_isPendingPathfind && Input.GetKeyDown(KeyCode.Mouse0))
            {
                _isPendingPathfind = false;
                if (Movement.GetInstance())
                {
                    Vector3 trg = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    Movement.GetInstance().SetPathfindDestination(
                        trg,
                        Movement.PathfindMode.Normal, null, -1f
                    );

                }
            }

            if (Input.GetKeyDown(previousSetup))
            {
                ActivatePrevSetup();
            }

            if (Input.GetKeyDown(nextSetup))
            {
                ActivateNextSetup();
            }

            if (Input.GetKeyDown(resoCycle))
            {
                CycleResolution();
            }

            if (Input.GetKeyDown(cursorToggleKey))
            {
                // Only flips the public flag here. The flag has no effect on the cursor within
                // this class.
                ForceCursorVisible = !ForceCursorVisible;
            }

            if (Input.GetKeyDown(displayInterface))
            {
                // Opening the interface also enables the graph component on the next frame through
                // the check at the top of Update.
                interfaceOpen = !interfaceOpen;
            }
        }
    }
}
