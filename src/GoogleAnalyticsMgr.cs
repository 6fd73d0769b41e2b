/*
 * Keeps one persistent component that starts UniversalAnalytics with a platform-prefixed version
 * string and logs game start, connected gamepads, Steam initialization, keyboard/controller
 * switches and the session length at quit. Awake claims the singleton, reads stored consent,
 * builds the version string and initializes, then schedules CheckLegit one second later. Every
 * send first asks AllowSendingAnalytics, which refreshes a cached consent flag from MenuMgr
 * whenever MenuMgr exists. Update logs only when the active input column differs from the last one
 * logged.
 */
using UnityEngine;

public class GoogleAnalyticsMgr : MonoBehaviour {
    private const string GOOGLE_ID = "UA-00000000-0";

    // platform prefixes for the version string
    private const string WIN = "win-";
    private const string MAC = "osx-";
    private const string WEB = "web-";
    private const string EDITOR = "editor-";
    private const string UNKNOWN = "unknown-";

    public string gameName;
    public bool logInEditor;

    private static GoogleAnalyticsMgr instance;

    public bool gatherSystemInfo = true;
    public bool logExceptions = true;

    /// <summary>
    /// Starts from the stored consent and keeps MenuMgr's last answer, so checks made while MenuMgr
    /// is absent use this cached value.
    /// </summary>
    private bool _analyticsAllowedCache = false;
    private int _oldInputColumn = -1;

    private string version {
        get {
            return uiVersionString.GetVersion();
        }
    }

    /// <summary>
    /// When MenuMgr exists its answer overwrites the cache; otherwise the last cached value is
    /// returned, which begins as the PlayerPrefs value read in Awake.
    /// </summary>
    public bool AllowSendingAnalytics() {
        if (MenuMgr.GetInstance()) {
            _analyticsAllowedCache = MenuMgr.GetInstance().AnalyticsAllowed;
        }
        return _analyticsAllowedCache;
    }

    public static GoogleAnalyticsMgr GetInstance() {
        return instance;
    }

    private void Awake() {
        // A later copy destroys its own GameObject, so the first instance alone stays and survives
        // scene loads.
        if (GetInstance() != null) {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        // Consent counts only when the stored int is exactly 1; a missing key reads as 0, meaning
        // no consent.
        _analyticsAllowedCache = PlayerPrefs.GetInt("set_analytics", 0) == 1;
        // Returning here skips initialization and also the CheckLegit scheduling below.
        if (Application.isEditor && !logInEditor) {
            return;
        }
        string appVersion;
        // Editor and web player are checked before the platform switch; a Windows build with
        // version "v. 1.0" yields "win-v. 1.0".
        if (Application.isEditor) {
            appVersion = EDITOR;
        } else if (Application.isWebPlayer) {
            appVersion = WEB;
        } else {
            switch (Application.platform) {
            case RuntimePlatform.WindowsPlayer:
                appVersion = WIN;
                break;
            case RuntimePlatform.OSXPlayer:
                appVersion = MAC;
                break;
            default:
                appVersion = UNKNOWN;
                break;
            }
        }
        appVersion += version;
        UniversalAnalytics.Initialize(GOOGLE_ID, gameName, appVersion, null);
        UniversalAnalytics.autoHandleExceptionLogging = logExceptions;
        UniversalAnalytics.gatherSystemInformation = gatherSystemInfo;
        if (AllowSendingAnalytics()) {
            UniversalAnalytics.LogEvent("Game", "Lifetime", "Start", 0);
            string[] joystickNames = Input.GetJoystickNames();
            for (int i = 0; i < joystickNames.Length; i++) {
                UniversalAnalytics.LogEvent("gamepad_is_connected", joystickNames[i], 0);
            }
        }
        Invoke("CheckLegit", 1f);
    }

    private void CheckLegit() {
        if (AllowSendingAnalytics()) {
            UniversalAnalytics.LogEvent("Steam_inited", SteamManager.Initialized.ToString(), 0);
        }
    }

    private void Update() {
        // _oldInputColumn starts at -1, so the first frame with consent and an InputManager logs
        // once; column 0 is reported as Keyboard and any other column as Controller.
        if (AllowSendingAnalytics() && InputManager.GetInstance() && InputManager.GetInstance().ActiveInputColumn != _oldInputColumn) {
            _oldInputColumn = InputManager.GetInstance().ActiveInputColumn;
            UniversalAnalytics.LogEvent("controller_type_swap", _oldInputColumn == 0 ? "Keyboard" : "Controller", SetupManager.GetInstance() ? SetupManager.GetInstance().currentSetup : "NULL", 0);
        }
    }

    private void OnApplicationQuit() {
        if (AllowSendingAnalytics()) {
            // Seconds since startup become whole milliseconds, e.g. 12.3456 s gives 12345.
            UniversalAnalytics.LogTiming("Game", "Lifetime", "End", (int)(Time.realtimeSinceStartup * 1000f));
        }
    }
}
