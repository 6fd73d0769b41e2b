/*
 * Runs an immediate-mode menu that persists across scene loads. It has a top-level button list and
 * shows one submenu at a time for options, key bindings, save deletion, profiles and quitting.
 * OpenMenu fills the top list with items whose callbacks either act at once or set currentSubmenu
 * to a draw delegate. OnGUI draws the list, calls that delegate inside a side area and moves
 * keyboard focus to the control picked by guiSelectionIndex. Each submenu draw names its controls
 * submenu_0, submenu_1 and so on and stores their count in submenuSelectionMax, which Update uses
 * to wrap the arrow-key selection; settings move between PlayerPrefs, OptionsDataContainer and the
 * engine, and scene changes leave flags for OnLevelWasLoaded to act on in the next scene.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System.IO;

/// <summary>
/// Single menu object reached through GetInstance; its open state is exposed to Menu_Base callers
/// through IsMenuOpen and CloseMenu.
/// </summary>
public class MenuMgr2_depr : Menu_Base {

	/// <summary>
	/// Signature of the submenu draw methods held in currentSubmenu; OnGUI calls the held one on
	/// every GUI event while a submenu is shown.
	/// </summary>
	private delegate void SubMenuDraw();
    private delegate void ButtonCallback();

	/// <summary>
	/// Pairs a top-menu button label with the callback OnGUI runs when that button is pressed.
	/// </summary>
	private class MenuItem
    {
		public MenuItem(string txt, ButtonCallback cb) {
			buttonText = txt;
			callback = cb;
		}

		public string buttonText;
		public ButtonCallback callback;
	};

    /// <summary>
    /// Working copy of the display and audio settings edited by the options submenu. Retrieve fills
    /// it from PlayerPrefs, Save writes it back and Apply passes the display part to the engine, so
    /// edits stay here until Apply is pressed.
    /// </summary>
    public class OptionsDataContainer
    {
        /// <summary>
        /// Index into Screen.resolutions; set_detail_level indexes QualitySettings.names.
        /// </summary>
        public int         set_resolution_index;
        public int         set_detail_level;
        public bool        set_fullscreen = true;
        public bool        set_vsync = true;
        /// <summary>
        /// Brightness and both volumes are held on the sliders' 0-100 scale.
        /// </summary>
        public float       set_brightness = 50.0f;

        public bool        set_enable_sound = true;
        public float       set_sound_volume = 50.0f;
        public bool        set_enable_music = true;
        public float       set_music_volume = 50.0f;

        /// <summary>
        /// Each field first takes a default and is then replaced by the stored PlayerPrefs value if
        /// there is one. Resolution and detail default to the last entries of the engine's lists.
        /// Example: a stored sound volume of 0.3 comes back as 30, and with nothing stored the
        /// fallback 50 / 100 = 0.5 comes back as 50.
        /// </summary>
        public void Retrieve(){
            set_resolution_index = Screen.resolutions.Length - 1;
            set_detail_level = QualitySettings.names.Length - 1;

            set_resolution_index = PlayerPrefs.GetInt("set_resolution_index", set_resolution_index);
            set_detail_level = PlayerPrefs.GetInt("set_detail_level", set_detail_level);
            // Booleans are stored as ints, 1 for true and 0 for false; any positive stored value
            // reads as true.
            set_fullscreen = PlayerPrefs.GetInt("set_fullscreen",  set_fullscreen? 1:0) > 0;
            set_vsync = PlayerPrefs.GetInt("set_vsync",  set_vsync? 1:0) > 0;
            set_brightness = PlayerPrefs.GetFloat("set_brightness", set_brightness);

            set_enable_sound = PlayerPrefs.GetInt("set_enable_sound",  set_enable_sound? 1:0) > 0;
            set_sound_volume = PlayerPrefs.GetFloat("set_sound_volume", set_sound_volume / 100.0f) * 100.0f;
            set_enable_music = PlayerPrefs.GetInt("set_enable_music",  set_enable_music? 1:0) > 0;
            set_music_volume = PlayerPrefs.GetFloat("set_music_volume", set_music_volume / 100.0f) * 100.0f;

            // A stored index can exceed the current display's resolution list; it is pulled back
            // to the last entry so Apply and the options draw can index the array.
            if(set_resolution_index >= Screen.resolutions.Length)
                set_resolution_index = Screen.resolutions.Length - 1;
        }

        public void Save(){
            // The sliders run from 0 to 100; volumes are stored on the 0-1 scale their readers use.
            PlayerPrefs.SetInt("set_resolution_index", set_resolution_index);
            PlayerPrefs.SetInt("set_detail_level", set_detail_level);
            PlayerPrefs.SetInt("set_fullscreen",  set_fullscreen? 1:0);
            PlayerPrefs.SetInt("set_vsync", set_vsync? 1:0);
            PlayerPrefs.SetFloat("set_brightness", set_brightness);

            PlayerPrefs.SetInt("set_enable_sound",  set_enable_sound? 1:0);
            PlayerPrefs.SetFloat("set_sound_volume", set_sound_volume / 100.0f);
            PlayerPrefs.SetInt("set_enable_music",  set_enable_music? 1:0);
            PlayerPrefs.SetFloat("set_music_volume", set_music_volume / 100.0f);
        }

        public void Apply(){
            // Quality level, vsync, resolution and fullscreen are passed to the engine here. The
            // other fields go to PlayerPrefs through Save.
            QualitySettings.SetQualityLevel(set_detail_level, true);
            // A vSyncCount of 1 waits for every vertical blank, and 0 does not wait.
            QualitySettings.vSyncCount = set_vsync? 1:0;
            // Width and height come from the chosen list entry, so the index must be in range;
            // Retrieve and the options arrows keep it there.
            Screen.SetResolution(Screen.resolutions[set_resolution_index].width, Screen.resolutions[set_resolution_index].height, set_fullscreen);
        }
    }

    /// <summary>
    /// Key-binding editor state: the edited button copies and the row that is waiting for a key.
    /// </summary>
    private class InputOptionsDataContainer
    {
        /// <summary>
        /// Row index in buttonListLocal that takes the next key press; -1 means no row is waiting.
        /// </summary>
        public int pendingForKey = -1;
        public List<CustomButton> buttonListLocal = new List<CustomButton>();
    }

    /// <summary>
    /// Records which numbered profile slots have a save file on disk.
    /// </summary>
    private class ProfileDataContainer
    {
        public bool[] profileExists;
        public int maxProfileCount = 5;

        /// <summary>
        /// Rebuilds profileExists with one entry per slot, true when the slot's file exists under
        /// the persistent data path. Slots start at 0, so with five slots the files checked are
        /// profile_0.sav to profile_4.sav. cb_ProfilesDraw indexes this array, so this must run
        /// before that submenu is drawn.
        /// </summary>
        public void CheckProfiles(){
            profileExists = new bool[maxProfileCount];
            for(int pi=0;pi<maxProfileCount;pi++){
                string spath = Application.persistentDataPath+"/"+"profile_"+pi+".sav";
                profileExists[pi] = File.Exists(spath);
            }
        }
    }

    /// <summary>
    /// Public, so the menu can be marked open in the inspector; Start then builds its items.
    /// </summary>
    public bool isMenuOpen = false;

    /// <summary>
    /// Skin used while the menu draws; OnGUI puts the previous skin back afterwards.
    /// </summary>
    public GUISkin guiSkin;

    private List<MenuItem> topMenu = new List<MenuItem>();
    /// <summary>
    /// Widths of the label column and the value column in submenu rows.
    /// </summary>
    private float leftSideWidth = 200.0f;
    private float rightSideWidth = 150.0f;
    /// <summary>
    /// Draw delegate of the submenu on screen; null means the top list is active and takes keyboard
    /// focus.
    /// </summary>
    private SubMenuDraw currentSubmenu = null;
    /// <summary>
    /// Selected control index shared by the top list and the open submenu; callbacks that switch
    /// views reset it to 0.
    /// </summary>
    private int guiSelectionIndex = 0;
    /// <summary>
    /// Number of focusable controls named by the last submenu draw; Update wraps guiSelectionIndex
    /// over it.
    /// </summary>
    private int submenuSelectionMax = 0;
    /// <summary>
    /// Setup name passed to SetupManager.ActivateSetup after a new game's scene loads.
    /// </summary>
    public string newGameSetup = "Setup001";

    static MenuMgr2_depr instance = null;

    /// <summary>
    /// Non-empty while a new-game scene load is pending; OnLevelWasLoaded activates this setup and
    /// clears it.
    /// </summary>
    private string activateSetupWhenLvlLoaded = string.Empty;

    /// <summary>
    /// Set by cb_LoadGame so that OnLevelWasLoaded only marks the initial setup as done and
    /// activates no setup.
    /// </summary>
    private bool loadWhenLvlChangeDone = false;

    OptionsDataContainer optionsData = new OptionsDataContainer();
    InputOptionsDataContainer inputOptionsData = new InputOptionsDataContainer();
    ProfileDataContainer profData = new ProfileDataContainer();

    /// <summary>
    /// Delete confirmation checkbox; the delete button acts only while it is ticked, and
    /// cb_DeleteGame clears it each time that submenu opens.
    /// </summary>
    private bool gameSave_confirmationToggle = false;

    public override void CloseMenu(){
        isMenuOpen = false;
    }

    public override bool IsMenuOpen(){
        return isMenuOpen;
    }

    /// <summary>
    /// True only while IMGUI is handling a KeyDown event for the given key. Draw methods run for
    /// several events per frame, so this counts a press once, in its own event.
    /// </summary>
    bool GUIKeyDown(KeyCode key){
        if(Event.current.type == EventType.KeyDown){
            return Event.current.keyCode == key;
        }
        return false;
    }

    /// <summary>
    /// Returns the surviving menu object, or null before Awake or after it is destroyed.
    /// </summary>
    public static MenuMgr2_depr GetInstance(){
        return instance;
    }

    /// <summary>
    /// Clears the static reference only when it points at this object, so a duplicate destroyed in
    /// Awake leaves the surviving instance registered.
    /// </summary>
    protected virtual void OnDestroy(){
        if (instance == this)
        {
            instance = null;
        }
    }

    void Awake () {
        // When more than one MenuMgr2_depr object exists, this object is destroyed and never becomes
        // instance. Otherwise it lives across scene loads.
        if(FindObjectsOfType(typeof(MenuMgr2_depr)).Length > 1){
            Destroy(gameObject);
            return;
        }else{
            DontDestroyOnLoad(gameObject);
        }
        instance = this;
    }

	// Use this for initialization
	void Start () {
        // A menu opened here gets the out-of-game item list, because currentlYInGame is still
        // false until the end of Start.
        if(isMenuOpen){
            OpenMenu();
        }

        optionsData.Retrieve();

        LoadInputSettings();

        // The game counts as running when a SavingManager exists in the scene; that flag picks the
        // item list and decides whether Escape opens or closes the menu.
        currentlYInGame = FindObjectOfType(typeof(SavingManager)) ? true : false;
	}

    /// <summary>
    /// Rebuilds the top list for the current state and profile and selects its first entry. Load,
    /// Continue and Delete entries appear only when the current profile's save file exists, so this
    /// is called again after a delete or profile switch to refresh them. It leaves currentSubmenu
    /// as it is, so an open submenu stays shown.
    /// </summary>
    public void OpenMenu(){
        string spath = Application.persistentDataPath+"/profile_"+PlayerPrefs.GetInt("currentProfile", 0)+".sav";
        bool saveExists = File.Exists(spath);

        topMenu.Clear();
        if(currentlYInGame){ // in-game version
            topMenu.Add(new MenuItem("Resume", cb_CloseMenu));
            topMenu.Add(new MenuItem("Save game", cb_SaveGame));
            if(saveExists)
                topMenu.Add(new MenuItem("Load game", cb_LoadGame));
            topMenu.Add(new MenuItem("Revert", cb_Revert));
            topMenu.Add(new MenuItem("Options", cb_Options));
            topMenu.Add(new MenuItem("Main menu", cb_MainMenu));
            topMenu.Add(new MenuItem("Quit", cb_Quit));
        }else{ // out-of-game version
            if(saveExists)
                topMenu.Add(new MenuItem("Continue", cb_LoadGame));
            topMenu.Add(new MenuItem("New game", cb_NewGame));
            topMenu.Add(new MenuItem("Options", cb_Options));
            if(saveExists)
                topMenu.Add(new MenuItem("Delete save", cb_DeleteGame));
            topMenu.Add(new MenuItem("Profiles", cb_Profiles));
            topMenu.Add(new MenuItem("Quit", cb_Quit));
        }

        isMenuOpen = true;
        guiSelectionIndex = 0;
    }

    void cb_CloseMenu(){
        isMenuOpen = false;
        currentSubmenu = null;
    }

    /// <summary>
    /// Closes the menu only when a SavingManager is found; otherwise the menu stays open.
    /// </summary>
    void cb_SaveGame(){
        SavingManager sman = FindObjectOfType(typeof(SavingManager)) as SavingManager;
        if(sman){
            isMenuOpen = false;
        }
    }

    /// <summary>
    /// Loads the scene one build index before the active one and switches to the out-of-game list
    /// at once, with any submenu closed.
    /// </summary>
    public void cb_MainMenu(){

        int lastLevelIndex = SceneManager.GetActiveScene().buildIndex - 1;
        SceneManager.LoadScene(lastLevelIndex);

        currentSubmenu = null;
        currentlYInGame = false;
        OpenMenu();
    }

    /// <summary>
    /// Loads the scene one build index after the active one and leaves the setup name for
    /// OnLevelWasLoaded to activate there.
    /// </summary>
    void cb_NewGame(){
        int nextLevelIndex = SceneManager.GetActiveScene().buildIndex + 1;
        SceneManager.LoadScene(nextLevelIndex);
        isMenuOpen = false;

        activateSetupWhenLvlLoaded = newGameSetup;
    }

    /// <summary>
    /// Does nothing while a SavingManager is in the scene. Otherwise it loads the next scene by
    /// build index and sets loadWhenLvlChangeDone for OnLevelWasLoaded.
    /// </summary>
    public void cb_LoadGame(){
        SavingManager sman = FindObjectOfType(typeof(SavingManager)) as SavingManager;
        if(sman){
            return;
        }
        int nextLevelIndex = SceneManager.GetActiveScene().buildIndex + 1;
        SceneManager.LoadScene(nextLevelIndex);
        isMenuOpen = false;

        loadWhenLvlChangeDone = true;
    }

    public void cb_Revert(){
        isMenuOpen = false;
    }

    /// <summary>
    /// Reloads the values from PlayerPrefs before showing the submenu, so edits left unapplied on
    /// an earlier visit are dropped.
    /// </summary>
    void cb_Options(){
        currentSubmenu = cb_OptionsDraw;

        optionsData.Retrieve();

        guiSelectionIndex = 0;
    }
    void cb_DeleteGame(){
        currentSubmenu = cb_DeleteGameDraw;

        guiSelectionIndex = 0;
        gameSave_confirmationToggle = false;
    }

    /// <summary>
    /// Refreshes the slot array before the profiles submenu first draws, since cb_ProfilesDraw
    /// indexes it.
    /// </summary>
    void cb_Profiles(){
        currentSubmenu = cb_ProfilesDraw;

        guiSelectionIndex = 0;
        profData.CheckProfiles();
    }

    void cb_Quit(){
        currentSubmenu = cb_QuitDraw;

        guiSelectionIndex = 0;
    }

    /// <summary>
    /// Unity message run after a scene load. A pending load takes precedence and only marks the
    /// initial setup as done. Otherwise a pending new-game setup name is activated once and then
    /// cleared. Both paths look up a SetupManager in the new scene, and currentlYInGame is then
    /// refreshed from that scene.
    /// </summary>
    void OnLevelWasLoaded(int level) {

        if(loadWhenLvlChangeDone){
            SetupManager sman = FindObjectOfType(typeof(SetupManager)) as SetupManager;
            sman.initialSetupActivationDone = true; // since we're gonna load save or revert
            loadWhenLvlChangeDone = false;
        }else{
            if(activateSetupWhenLvlLoaded != string.Empty){
                SetupManager sman = FindObjectOfType(typeof(SetupManager)) as SetupManager;
                sman.initialSetupActivationDone = true;
                sman.ActivateSetup(activateSetupWhenLvlLoaded);
                activateSetupWhenLvlLoaded = string.Empty;
            }
        }

        currentlYInGame = FindObjectOfType(typeof(SavingManager)) ? true : false;
    }

    /// <summary>
    /// Draws the options rows and handles their input in the same pass. Each row names one
    /// focusable control: resolution 0, detail 1, fullscreen 2, vsync 3, brightness 4, sound toggle
    /// 5, sound volume 6, music toggle 7, music volume 8, edit controls 9, Apply 10, Close 11, so
    /// submenuSelectionMax ends at 12. The unnamed &lt; and &gt; buttons are not reached by the
    /// arrow-key selection.
    /// </summary>
    void cb_OptionsDraw(){
        int cguiselindex = 0;
        GUILayout.Label("Options");

        GUILayout.BeginHorizontal();
        GUILayout.Label("Resolution", GUILayout.Width(leftSideWidth));
        GUILayout.FlexibleSpace();
        bool resPrev = GUILayout.Button("<", GUILayout.Width(26));
        GUI.SetNextControlName("submenu_"+cguiselindex);
        cguiselindex++;
        Resolution resol = Screen.resolutions[optionsData.set_resolution_index];
        GUILayout.Button("[ " + resol.width + "x" + resol.height + " ]", GUILayout.Width(rightSideWidth-60));
        bool resNext = GUILayout.Button(">", GUILayout.Width(26));

        // Left and Right act as the < and > buttons while the row's middle button has focus;
        // cguiselindex has already been advanced, hence the minus one.
        if(GUI.GetNameOfFocusedControl() == "submenu_"+(cguiselindex-1)){
            if(GUIKeyDown(KeyCode.LeftArrow))
                resPrev = true;
            if(GUIKeyDown(KeyCode.RightArrow))
                resNext = true;
        }

        // Stepping clamps at both ends and does not wrap: at index 0, < leaves it at 0.
        if(resPrev){
            optionsData.set_resolution_index--;
            if(optionsData.set_resolution_index < 0)
                optionsData.set_resolution_index = 0;
        }
        if(resNext){
            optionsData.set_resolution_index++;
            if(optionsData.set_resolution_index >= Screen.resolutions.Length)
                optionsData.set_resolution_index = Screen.resolutions.Length-1;
        }
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("Detail level", GUILayout.Width(leftSideWidth));
        GUILayout.FlexibleSpace();

        bool detailPrev = GUILayout.Button("<", GUILayout.Width(26));
        GUI.SetNextControlName("submenu_"+cguiselindex);
        cguiselindex++;
        GUILayout.Button(QualitySettings.names[optionsData.set_detail_level], GUILayout.Width(rightSideWidth-60));
        bool detailNext = GUILayout.Button(">", GUILayout.Width(26));

        if(GUI.GetNameOfFocusedControl() == "submenu_"+(cguiselindex-1)){
            if(GUIKeyDown(KeyCode.LeftArrow))
                detailPrev = true;
            if(GUIKeyDown(KeyCode.RightArrow))
                detailNext = true;
        }

        if(detailPrev){
            optionsData.set_detail_level--;
            if(optionsData.set_detail_level < 0)
                optionsData.set_detail_level = 0;
        }
        // Example: with three quality levels and detail at 2, > raises it to 3, which is then
        // pulled back to 2.
        if(detailNext){
            optionsData.set_detail_level++;
            if(optionsData.set_detail_level >= QualitySettings.names.Length)
                optionsData.set_detail_level = QualitySettings.names.Length-1;
        }
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("Fullscreen", GUILayout.Width(leftSideWidth));
        GUILayout.FlexibleSpace();
        GUI.SetNextControlName("submenu_"+cguiselindex);
        cguiselindex++;
        optionsData.set_fullscreen = GUILayout.Toggle(optionsData.set_fullscreen, "", GUILayout.Width(rightSideWidth));
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("Vsync", GUILayout.Width(leftSideWidth));
        GUILayout.FlexibleSpace();
        GUI.SetNextControlName("submenu_"+cguiselindex);
        cguiselindex++;
        optionsData.set_vsync = GUILayout.Toggle(optionsData.set_vsync, "", GUILayout.Width(rightSideWidth));
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("Brightness", GUILayout.Width(leftSideWidth));
        GUILayout.FlexibleSpace();
        GUI.SetNextControlName("submenu_"+cguiselindex);
        cguiselindex++;
        optionsData.set_brightness = GUILayout.HorizontalSlider(optionsData.set_brightness, 0.0f, 100.0f, GUILayout.Width(rightSideWidth));
        // Each Left or Right key event moves the slider by one unit on the 0-100 scale, and the
        // value is then clamped to that range.
        if(GUI.GetNameOfFocusedControl() == "submenu_"+(cguiselindex-1)){
            if(GUIKeyDown(KeyCode.LeftArrow))
                optionsData.set_brightness--;
            if(GUIKeyDown(KeyCode.RightArrow))
                optionsData.set_brightness++;
            optionsData.set_brightness = Mathf.Clamp(optionsData.set_brightness, 0.0f, 100.0f);
        }
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("Enable sounds", GUILayout.Width(leftSideWidth));
        GUILayout.FlexibleSpace();
        GUI.SetNextControlName("submenu_"+cguiselindex);
        cguiselindex++;
        optionsData.set_enable_sound = GUILayout.Toggle(optionsData.set_enable_sound, "", GUILayout.Width(rightSideWidth));
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("Sound volume", GUILayout.Width(leftSideWidth));
        GUILayout.FlexibleSpace();
        GUI.SetNextControlName("submenu_"+cguiselindex);
        cguiselindex++;
        optionsData.set_sound_volume = GUILayout.HorizontalSlider(optionsData.set_sound_volume, 0.0f, 100.0f, GUILayout.Width(rightSideWidth));
        if(GUI.GetNameOfFocusedControl() == "submenu_"+(cguiselindex-1)){
            if(GUIKeyDown(KeyCode.LeftArrow))
                optionsData.set_sound_volume--;
            if(GUIKeyDown(KeyCode.RightArrow))
                optionsData.set_sound_volume++;
            optionsData.set_sound_volume = Mathf.Clamp(optionsData.set_sound_volume, 0.0f, 100.0f);
        }
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("Enable music", GUILayout.Width(leftSideWidth));
        GUILayout.FlexibleSpace();
        GUI.SetNextControlName("submenu_"+cguiselindex);
        cguiselindex++;
        optionsData.set_enable_music = GUILayout.Toggle(optionsData.set_enable_music, "", GUILayout.Width(rightSideWidth));
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("Music volume", GUILayout.Width(leftSideWidth));
        GUILayout.FlexibleSpace();
        GUI.SetNextControlName("submenu_"+cguiselindex);
        cguiselindex++;
        optionsData.set_music_volume = GUILayout.HorizontalSlider(optionsData.set_music_volume, 0.0f, 100.0f, GUILayout.Width(rightSideWidth));
        if(GUI.GetNameOfFocusedControl() == "submenu_"+(cguiselindex-1)){
            if(GUIKeyDown(KeyCode.LeftArrow))
                optionsData.set_music_volume--;
            if(GUIKeyDown(KeyCode.RightArrow))
                optionsData.set_music_volume++;
            optionsData.set_music_volume = Mathf.Clamp(optionsData.set_music_volume, 0.0f, 100.0f);
        }
        GUILayout.EndHorizontal();

        GUILayout.FlexibleSpace();

        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        GUI.SetNextControlName("submenu_"+cguiselindex);
        cguiselindex++;
        if(GUILayout.Button("Edit controls")){
            OpenControlsEditor();
        }
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUI.SetNextControlName("submenu_"+cguiselindex);
        cguiselindex++;
        // Saves first and applies second, so PlayerPrefs and the engine receive the same values.
        if(GUILayout.Button("Apply")){
            optionsData.Save();
            optionsData.Apply();
        }
        GUILayout.FlexibleSpace();
        GUI.SetNextControlName("submenu_"+cguiselindex);
        cguiselindex++;
        if(GUILayout.Button("Close")){
            guiSelectionIndex = 0;
            currentSubmenu = null;
        }
        GUILayout.EndHorizontal();

        // Written after every control has been named, so Update wraps over exactly the controls
        // drawn here.
        submenuSelectionMax = cguiselindex;
    }

    public void ApplyInputSettings(){
        
    }
    public void LoadInputSettings(){
        
    }
    public void ClearInputSettings(){
        
    }

    /// <summary>
    /// Fills the editor with new CustomButton objects built with CopyFrom from the InputManager on
    /// this object; rebinding edits these objects until Apply is pressed.
    /// </summary>
    void OpenControlsEditor(){
        inputOptionsData.buttonListLocal = new List<CustomButton>();
        InputManager _inman = GetComponent<InputManager>();

        for(int i=0;i<_inman.buttonList.Count;i++){
            CustomButton tmpcb = new CustomButton();
            tmpcb.CopyFrom(_inman.buttonList[i]);
            inputOptionsData.buttonListLocal.Add(tmpcb);
        }

        currentSubmenu = cb_ControlsDraw;
        guiSelectionIndex = 0;
    }

    /// <summary>
    /// Lists one row per button with its key codes joined by commas. Clicking a row makes it wait
    /// for a key, and clicking the same row again cancels the wait.
    /// </summary>
    void cb_ControlsDraw(){
        GUILayout.Label("Controls");

        int cguiselindex = 0;
        for(int i=0;i<inputOptionsData.buttonListLocal.Count;i++){
            GUILayout.BeginHorizontal();
            GUILayout.Label(inputOptionsData.buttonListLocal[i].name, GUILayout.Width(leftSideWidth));
            GUILayout.FlexibleSpace();

            string bcodeName = string.Join(", ", inputOptionsData.buttonListLocal[i].bcode);
            if(inputOptionsData.pendingForKey == i){
                bcodeName = "Press a key...";
            }

            GUI.SetNextControlName("submenu_"+cguiselindex);
            cguiselindex++;
            if(GUILayout.Button(bcodeName, GUILayout.Width(rightSideWidth))){
                if(inputOptionsData.pendingForKey == i){
                    inputOptionsData.pendingForKey = -1;
                }else{
                    inputOptionsData.pendingForKey = i;
                }
            }

            GUILayout.EndHorizontal();
        }

        GUILayout.FlexibleSpace();

        GUILayout.BeginHorizontal();
        GUI.SetNextControlName("submenu_"+cguiselindex);
        cguiselindex++;
        // Clears the InputManager's list, refills it with new CustomButton objects copied from the
        // edited ones, then calls ApplyInputSettings.
        if(GUILayout.Button("Apply")){
            InputManager _inman = GetComponent<InputManager>();

            _inman.buttonList.Clear();
            for(int i=0;i<inputOptionsData.buttonListLocal.Count;i++){
                CustomButton tmpcb = new CustomButton();
                tmpcb.CopyFrom(inputOptionsData.buttonListLocal[i]);
                _inman.buttonList.Add(tmpcb);
            }
            ApplyInputSettings();
        }
        GUILayout.FlexibleSpace();
        GUI.SetNextControlName("submenu_"+cguiselindex);
        cguiselindex++;
        // Returns to options through cb_Options, which also reloads the option values from
        // PlayerPrefs.
        if(GUILayout.Button("Close")){
            cb_Options();
        }
        GUILayout.EndHorizontal();

        if(inputOptionsData.pendingForKey >= 0 && Event.current.type == EventType.KeyDown){
            // Any key ends the waiting state; a key other than Escape and Space becomes the row's key.
            if(Event.current.keyCode != KeyCode.Escape && Event.current.keyCode != KeyCode.Space)
                inputOptionsData.buttonListLocal[inputOptionsData.pendingForKey].bcode[0] = Event.current.keyCode;
            inputOptionsData.pendingForKey = -1;

            if(Event.current.keyCode == KeyCode.UpArrow){
                guiSelectionIndex++;
            }
            if(Event.current.keyCode == KeyCode.DownArrow){
                guiSelectionIndex--;
            }
        }

        submenuSelectionMax = cguiselindex;
    }

    /// <summary>
    /// Deletes the current profile's save file only when the button is pressed with the checkbox
    /// ticked. OpenMenu then drops the Continue and Delete entries, and the profiles submenu
    /// replaces this one.
    /// </summary>
    void cb_DeleteGameDraw(){
        GUILayout.Label("Are you certain to DELETE the profile?");
        int cguiselindex = 0;

        GUI.SetNextControlName("submenu_"+cguiselindex);
        cguiselindex++;
        gameSave_confirmationToggle = GUILayout.Toggle(gameSave_confirmationToggle, "Confirm the intent by toggling this");

        GUI.SetNextControlName("submenu_"+cguiselindex);
        cguiselindex++;
        if(GUILayout.Button("Yes. DELETE the profile.")){
            if(gameSave_confirmationToggle){
                string spath = Application.persistentDataPath+"/"+"profile_"+PlayerPrefs.GetInt("currentProfile", 0)+".sav";
                System.IO.File.Delete(spath);
                OpenMenu();
                cb_Profiles();
            }
        }

        GUI.SetNextControlName("submenu_"+cguiselindex);
        cguiselindex++;
        if(GUILayout.Button("No. Maintain the save data.")){
            currentSubmenu = null;
            guiSelectionIndex = 0;
        }

        submenuSelectionMax = cguiselindex;
    }

    /// <summary>
    /// One button per slot, numbered from 1; a slot without a save file is marked free and the
    /// current profile gets an arrow mark. Example: current profile 2 with no file gives
    /// "[&gt;&gt;&gt;] [FREE SLOT] Profile 3".
    /// </summary>
    void cb_ProfilesDraw(){
        GUILayout.Label("Select profile to use:");

        int cguiselindex = 0;

        for(int pindex = 0; pindex < profData.maxProfileCount; pindex++){
            GUI.SetNextControlName("submenu_"+cguiselindex);
            cguiselindex++;

            string buttontext = "Profile " + (pindex+1);
            if(! profData.profileExists[pindex])
                buttontext = "[FREE SLOT] " + buttontext;
            if(PlayerPrefs.GetInt("currentProfile", 0) == pindex)
                buttontext = "[>>>] " + buttontext;

            if(GUILayout.Button(buttontext)){
                // Switching profile rebuilds the top list so its save-dependent entries match the
                // new slot; the profiles submenu stays open.
                PlayerPrefs.SetInt("currentProfile", pindex);
                OpenMenu();
            }
        }

        GUILayout.FlexibleSpace();
        GUI.SetNextControlName("submenu_"+cguiselindex);
        cguiselindex++;
        if(GUILayout.Button("Cancel")){
            currentSubmenu = null;
            guiSelectionIndex = 0;
        }

        submenuSelectionMax = cguiselindex;
    }

    void cb_QuitDraw(){
        GUILayout.Label("Are you certain that you want to quit?");

        int cguiselindex = 0;

        GUI.SetNextControlName("submenu_"+cguiselindex);
        cguiselindex++;
        if(GUILayout.Button("Yes. quit")){
            // Application.Quit ends a built player and has no effect in the editor.
            Application.Quit();
        }
        GUI.SetNextControlName("submenu_"+cguiselindex);
        cguiselindex++;
        if(GUILayout.Button("No. Stay in the game")){
            currentSubmenu = null;
            guiSelectionIndex = 0;
        }

        submenuSelectionMax = cguiselindex;
    }

    /// <summary>
    /// Open state seen on the previous OnGUI call; a change marks the moment the menu opened or
    /// closed.
    /// </summary>
    bool oldtmo = false;
    /// <summary>
    /// True when a SavingManager was found in the scene at the last check.
    /// </summary>
    private bool currentlYInGame = false;

	/// <summary>
	/// While the menu is closed, only the skin swap runs. While it is open, the top list fills a
	/// fixed 200-pixel column on the left, and the submenu is centred in the remaining width at no
	/// more than 400 pixels.
	/// </summary>
	private void OnGUI () {
        GUISkin previousSkin = GUI.skin;
        GUI.skin = guiSkin;

        if(oldtmo != isMenuOpen){
            oldtmo = isMenuOpen;
            // On opening, currentlYInGame is refreshed from the scene.
            if(isMenuOpen){
                currentlYInGame = FindObjectOfType(typeof(SavingManager)) ? true : false;
            }
        }

        if(isMenuOpen){
            GUILayout.BeginArea(new Rect(10, 10, 200, Screen.height-20));
            GUILayout.FlexibleSpace();

            for(int i=0;i<topMenu.Count;i++){
                GUI.SetNextControlName("topmenu_"+i);
                bool pressed = GUILayout.Button(topMenu[i].buttonText);
                // The top list stays visible under a submenu, but its presses are ignored until
                // the submenu closes.
                if(currentSubmenu != null){
                    pressed = false;
                }
                if(pressed){
                    topMenu[i].callback();
                }
            }

            GUILayout.FlexibleSpace();
            GUILayout.EndArea();

            if(currentSubmenu != null){
                GUILayout.BeginArea(new Rect(240, 30, Screen.width-280, Screen.height-60));
                GUILayout.BeginHorizontal();
                GUILayout.FlexibleSpace();
                GUILayout.BeginVertical(GUILayout.MaxWidth(400));
                currentSubmenu();
                GUILayout.EndVertical();
                GUILayout.FlexibleSpace();
                GUILayout.EndHorizontal();
                GUILayout.EndArea();

                // Focus is set again on every GUI event, so it follows guiSelectionIndex and does
                // not stay where it last was.
                GUI.FocusControl ("submenu_"+guiSelectionIndex);
            }else{
                GUI.FocusControl ("topmenu_"+guiSelectionIndex);
            }

            // Profile numbers are stored from 0 and shown from 1.
            if(! currentlYInGame)
                GUI.Label (new Rect (0, Screen.height-20, 300, 20), "Current profile: " + (PlayerPrefs.GetInt("currentProfile", 0)+1) );
        }
        GUI.skin = previousSkin;
	}

    /// <summary>
    /// Seconds between repeated moves while an arrow key is held.
    /// </summary>
    private float menuMovePauseTime = 0.15f;
    /// <summary>
    /// Time.time after which a held arrow key may move the selection again.
    /// </summary>
    private float canMoveInMenu;

	/// <summary>
	/// A fresh press moves the selection at once and starts the repeat delay, and a held key then
	/// moves once per delay. Example: pressed at t = 1.00 it moves and sets 1.15; still held at
	/// 1.20 it moves again and sets 1.35. The fresh press sets the delay in the same frame, so the
	/// held check cannot move it a second time.
	/// </summary>
	private void Update () {
        if(isMenuOpen){
            if(Input.GetKeyDown(KeyCode.UpArrow)){
                guiSelectionIndex--;
                canMoveInMenu = Time.time + menuMovePauseTime;
            }
            if(Input.GetKeyDown(KeyCode.DownArrow)){
                guiSelectionIndex++;
                canMoveInMenu = Time.time + menuMovePauseTime;
            }

            if(Time.time > canMoveInMenu){
                if(Input.GetKey(KeyCode.UpArrow)){
                    guiSelectionIndex--;
                    canMoveInMenu = Time.time + menuMovePauseTime;
                }
                if(Input.GetKey(KeyCode.DownArrow)){
                    guiSelectionIndex++;
                    canMoveInMenu = Time.time + menuMovePauseTime;
                }
            }

            // Wrapping uses the count from the last submenu draw: index -1 becomes
            // submenuSelectionMax - 1, and index submenuSelectionMax becomes 0.
            if(currentSubmenu != null){
                if(guiSelectionIndex < 0){
                    guiSelectionIndex = submenuSelectionMax - 1;
                }
                if(guiSelectionIndex >= submenuSelectionMax){
                    guiSelectionIndex = 0;
                }

                // Escape returns from any submenu to the top list.
                if(Input.GetKeyDown(KeyCode.Escape)){
                    guiSelectionIndex = 0;
                    currentSubmenu = null;
                }
            }else{
                if(guiSelectionIndex < 0){
                    guiSelectionIndex = topMenu.Count-1;
                }
                if(guiSelectionIndex >= topMenu.Count){
                    guiSelectionIndex = 0;
                }
                // At the top level, Escape closes the menu only during a game; outside a game the
                // menu stays up.
                if(Input.GetKeyDown(KeyCode.Escape) && currentlYInGame){
                    isMenuOpen = false;
                }
            }
        }else{
            // Escape opens the menu only during a game.
            if(currentlYInGame && Input.GetKeyDown(KeyCode.Escape)){
                OpenMenu();
            }
        }
	}
}
