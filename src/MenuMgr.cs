using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using System;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// The main menu, living in the game scene and open over it when the scene starts: new game,
/// continue, the save list, profiles, options and controls. Escape opens it during play (as a pause
/// menu with resume and main menu) and steps back from a sub-panel. Buttons call the public cb_*
/// methods; panels and widgets are the scene's.
/// </summary>
public class MenuMgr : Menu_Base
{
	/// <summary>
	/// Each setting is stored in PlayerPrefs under a key equal to its field name. Volumes are 0-1,
	/// the scale AudioSource.volume takes, since their readers use the stored value directly.
	/// </summary>
	public class OptionsDataContainer
	{
		public int set_resolution_index;
		public int set_detail_level;
		public bool set_fullscreen = true;
		public bool set_vsync = true;
		public float set_brightness = 0f;
		public float set_contrast = 1f;
		public bool set_enable_sound = true;
		public float set_sound_volume = 1f;
		public bool set_enable_music = true;
		public float set_music_volume = 1f;
		public int set_authLvlSounds = 0;
		public string set_lang = "en";
		public int set_retroCamera, set_retroNight, set_retroCRT, set_retroRoomTransition;
		public bool set_teddyBears = true;
		public bool set_analytics = true;

		static bool GetB(string k, bool d) { return PlayerPrefs.GetInt(k, d ? 1 : 0) > 0; }
		static void SetB(string k, bool v) { PlayerPrefs.SetInt(k, v ? 1 : 0); }

		public void Retrieve()
		{
			// The last resolution and quality level are the defaults, and a stored resolution past
			// the current list (another display) is pulled down to its last entry.
			set_resolution_index = Mathf.Min(PlayerPrefs.GetInt("set_resolution_index", Screen.resolutions.Length - 1), Screen.resolutions.Length - 1);
			set_detail_level = PlayerPrefs.GetInt("set_detail_level", QualitySettings.names.Length - 1);
			set_fullscreen = GetB("set_fullscreen", set_fullscreen);
			set_vsync = GetB("set_vsync", set_vsync);
			set_brightness = PlayerPrefs.GetFloat("set_brightness", set_brightness);
			set_contrast = PlayerPrefs.GetFloat("set_contrast", set_contrast);
			set_enable_sound = GetB("set_enable_sound", set_enable_sound);
			set_sound_volume = Mathf.Clamp01(PlayerPrefs.GetFloat("set_sound_volume", set_sound_volume));
			set_enable_music = GetB("set_enable_music", set_enable_music);
			set_music_volume = Mathf.Clamp01(PlayerPrefs.GetFloat("set_music_volume", set_music_volume));
			set_authLvlSounds = PlayerPrefs.GetInt("set_authLvlSounds", set_authLvlSounds);
			set_lang = PlayerPrefs.GetString("set_lang", set_lang);
			set_retroCamera = PlayerPrefs.GetInt("set_retroCamera", set_retroCamera);
			set_retroNight = PlayerPrefs.GetInt("set_retroNight", set_retroNight);
			set_retroCRT = PlayerPrefs.GetInt("set_retroCRT", set_retroCRT);
			set_retroRoomTransition = PlayerPrefs.GetInt("set_retroRoomTransition", set_retroRoomTransition);
			set_teddyBears = GetB("set_teddyBears", set_teddyBears);
			set_analytics = GetB("set_analytics", set_analytics);
		}

		public void Save()
		{
			PlayerPrefs.SetInt("set_resolution_index", set_resolution_index);
			PlayerPrefs.SetInt("set_detail_level", set_detail_level);
			SetB("set_fullscreen", set_fullscreen);
			SetB("set_vsync", set_vsync);
			PlayerPrefs.SetFloat("set_brightness", set_brightness);
			PlayerPrefs.SetFloat("set_contrast", set_contrast);
			SetB("set_enable_sound", set_enable_sound);
			PlayerPrefs.SetFloat("set_sound_volume", set_sound_volume);
			SetB("set_enable_music", set_enable_music);
			PlayerPrefs.SetFloat("set_music_volume", set_music_volume);
			PlayerPrefs.SetInt("set_authLvlSounds", set_authLvlSounds);
			PlayerPrefs.SetString("set_lang", set_lang);
			PlayerPrefs.SetInt("set_retroCamera", set_retroCamera);
			PlayerPrefs.SetInt("set_retroNight", set_retroNight);
			PlayerPrefs.SetInt("set_retroCRT", set_retroCRT);
			PlayerPrefs.SetInt("set_retroRoomTransition", set_retroRoomTransition);
			SetB("set_teddyBears", set_teddyBears);
			// The consent key stays unwritten until given or refused, so the intro keeps asking.
			if (!set_analytics || PlayerPrefs.HasKey("set_analytics")) SetB("set_analytics", set_analytics);
		}

		/// <summary>
		/// Display settings take effect at once. From the menu (true) the language is reloaded
		/// and shown and the teddy bears follow; at start-up LocalizationSys loads the stored
		/// language by itself and the rooms place the bears. Sounds and the retro options are read
		/// where they are used.
		/// </summary>
		public void Apply(bool fromMenu)
		{
			QualitySettings.SetQualityLevel(set_detail_level, true);
			QualitySettings.vSyncCount = set_vsync ? 1 : 0;
			Resolution r = Screen.resolutions[set_resolution_index];
			Screen.SetResolution(r.width, r.height, set_fullscreen);
			if (!fromMenu) return;
			LocalizationSys.Reload();
			// An enabled uiLocLine rebuilds its line on its next Update, also once its panel shows.
			foreach (uiLocLine l in Resources.FindObjectsOfTypeAll<uiLocLine>()) l.enabled = true;
			TeddyFlag.CheckAllActivations(set_teddyBears);
		}
	}

	/// <summary>
	/// A profile is its save folder (SaveFileMgr's); its name is kept in PlayerPrefs.
	/// </summary>
	public class ProfileDataContainer
	{
		public int maxProfileCount = 5;
		public bool[] profileExists;

		static string Folder(int i) { return Application.persistentDataPath + "/saves/profile_" + i; }

		public void CheckProfiles()
		{
			profileExists = new bool[maxProfileCount];
			for (int i = 0; i < maxProfileCount; i++) profileExists[i] = Directory.Exists(Folder(i));
		}

		public string GetProfileName(int i)
		{
			return PlayerPrefs.GetString("profile_name_" + i, "Profile " + (i + 1));
		}

		public void CreateProfile(int i, string name)
		{
			Directory.CreateDirectory(Folder(i));
			PlayerPrefs.SetString("profile_name_" + i, name);
		}
	}

	public delegate void SettingsCallback();
	public event SettingsCallback OnApplyInputSettings;

	/// <summary>
	/// uiSaveItem ignores clicks until this time, so the press that opened the list loads nothing.
	/// </summary>
	public static float CanLoadTimeForMenuItems;

	public string newGameSetup = "Setup001";
	public string creditsScene = "credits";

	public GameObject ui_menuRoot, ui_topPanel, ui_loadPanel, ui_profilesPanel, ui_profileNamePanel, ui_optionsPanel, ui_controlsPanel;
	public GameObject btnContinue, btnNewGame, btnLoad, btnProfiles, btnResume, btnMainMenu;

	public Transform uiProfilesContainer;
	public GameObject profileItemPrefab;
	public GameObject uiProfileText;
	public Button uiProfilesCancel;
	public InputField uiProfileNameField;

	public uiPagedListController uiSavesList;
	public GameObject saveItemPrefab;

	public Transform uiControlsContainer;
	public GameObject controlItemPrefab;

	public uiListSelector opt_resolution, opt_quality, opt_fullscreen, opt_vsync, opt_sound, opt_music, opt_authLvlSounds, opt_language,
		opt_retroCamera, opt_retroNight, opt_retroCRT, opt_retroRoomTransition, opt_teddyBears, opt_analytics;
	public uiNumberSliderField opt_brightness, opt_contrast, opt_soundVolume, opt_musicVolume;

	public uiTriggerMainMenuMessage uiMessage;
	[LocalizationField]
	public string quitQuestion, quitYes, quitNo;

	public ProfileDataContainer profData = new ProfileDataContainer();
	OptionsDataContainer optionsData = new OptionsDataContainer();

	static MenuMgr instance;
	bool isOpen, inGame;
	GameObject currentPanel;
	InputElementContainer rebindRow;
	int rebindStage; // 1: keys held before the press, 2: waiting for the key, 3: keys held after it
	static readonly string[] offOn = { "Off", "On" };

	public float Brightness { get { return optionsData.set_brightness; } }
	public float Contrast { get { return optionsData.set_contrast; } }
	public int RetroCamera { get { return optionsData.set_retroCamera; } }
	public int RetroNight { get { return optionsData.set_retroNight; } }
	public int RetroCRT { get { return optionsData.set_retroCRT; } }
	public int RetroRoomTransition { get { return optionsData.set_retroRoomTransition; } }
	public bool TeddyBears { get { return optionsData.set_teddyBears; } }
	public bool AnalyticsAllowed { get { return optionsData.set_analytics; } }

	public static MenuMgr GetInstance()
	{
		return instance;
	}

	void Awake()
	{
		instance = this;
		optionsData.Retrieve();
	}

	protected virtual void OnDestroy()
	{
		if (instance == this) instance = null;
	}

	/// <summary>
	/// InputManager keeps its scene bindings as defaults in Awake, so the stored ones come after.
	/// </summary>
	void Start()
	{
		LoadInputSettings();
		FillOptions();
		OpenMenu();
	}

	public override bool IsMenuOpen()
	{
		return isOpen;
	}

	public override void CloseMenu()
	{
		isOpen = false;
		ui_menuRoot.SetActive(false);
	}

	/// <summary>
	/// Until the current profile exists the profile choice comes first (without cancel);
	/// uiProfileItem calls this again once one is picked.
	/// </summary>
	public void OpenMenu()
	{
		int prof = SaveFileMgr.GetProfileIndex();
		profData.CheckProfiles();
		if (!profData.profileExists[prof])
		{
			ShowProfiles(false);
			return;
		}
		bool saves = SaveFileMgr.GetSavesList(false).Length > 0;
		btnContinue.SetActive(!inGame && saves);
		btnLoad.SetActive(saves);
		btnNewGame.SetActive(!inGame);
		btnProfiles.SetActive(!inGame);
		btnResume.SetActive(inGame);
		btnMainMenu.SetActive(inGame);
		ChainRows(ui_topPanel.transform);
		ShowPanel(ui_topPanel);
		uiProfileText.GetComponent<uiLocLine>().AssignVariables(new string[] { profData.GetProfileName(prof) });
	}

	void ShowPanel(GameObject panel)
	{
		isOpen = true;
		ui_menuRoot.SetActive(true);
		foreach (GameObject p in new GameObject[] { ui_topPanel, ui_loadPanel, ui_profilesPanel, ui_profileNamePanel, ui_optionsPanel, ui_controlsPanel })
			p.SetActive(p == panel);
		currentPanel = panel;
		Selectable first = panel.GetComponentInChildren<Selectable>();
		if (first) FindObjectOfType<EventSystem>().SetSelectedGameObject(first.gameObject);
	}

	void Update()
	{
		if (rebindStage > 0)
		{
			UpdateRebind();
			return;
		}
		if (!InputManager.GetInstance().GetEscKeyDown(isOpen)) return;
		if (uiMessage.gameObject.activeSelf) uiMessage.CloseMessage();
		else if (!isOpen)
		{
			MenuStacking ms = MenuStacking.GetInstance();
			if (inGame && !ms.IsMenuOpen() && !ms.GetWasMenuOpenJustNow() && !DisableMenuOps.AreMenuOpsDisabled()) OpenMenu();
		}
		else if (currentPanel != ui_topPanel) OpenMenu();
		else if (inGame) CloseMenu();
	}

	public void cb_NewGame()
	{
		inGame = true;
		CloseMenu();
		SetupManager sm = SetupManager.GetInstance();
		sm.initialSetupActivationDone = true;
		sm.ActivateSetup(newGameSetup);
	}

	public void cb_Continue()
	{
		StartLoadingGame(SaveFileMgr.GetSavesList(true)[0]);
	}

	public void StartLoadingGame(string file)
	{
		inGame = true;
		CloseMenu();
		SetupManager.GetInstance().initialSetupActivationDone = true;
		SavingManager.GetInstance().Load(file, true);
	}

	/// <summary>
	/// The level-start save of the current setup.
	/// </summary>
	public void cb_RestartLevel()
	{
		SetupActivation_Configurator conf = FindObjectOfType<SetupActivation_Configurator>();
		StartLoadingGame(SaveFileMgr.GetAutosaveFilename(conf.GetCurrentSetupSavename().Replace(" ", string.Empty)));
	}

	/// <summary>
	/// The file last saved in this session, else the newest save.
	/// </summary>
	public void cb_LoadLastSessionSave()
	{
		string file = SavingManager.GetInstance().LastInteractedFile;
		StartLoadingGame(file ?? SaveFileMgr.GetSavesList(true)[0]);
	}

	/// <summary>
	/// The game scene is loaded anew, which drops the played state; its menu opens on start.
	/// </summary>
	public void cb_MainMenu()
	{
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
	}

	public void cb_Credits()
	{
		SceneManager.LoadScene(creditsScene);
	}

	public void cb_Quit()
	{
		uiMessage.ArmPrompt(LocalizationSys.GetWithKey(quitQuestion), LocalizationSys.GetWithKey(quitYes), LocalizationSys.GetWithKey(quitNo), Application.Quit, null);
	}

	public void cb_LoadList()
	{
		Transform list = uiSavesList.transform;
		Clear(list);
		ShowPanel(ui_loadPanel);
		foreach (string file in SaveFileMgr.GetSavesList(true))
		{
			uiSaveItem item = Row(saveItemPrefab, list).GetComponent<uiSaveItem>();
			item.InitData(file);
			item.GetComponent<Button>().onClick.AddListener(item.Activate);
		}
		ChainRows(list);
		CanLoadTimeForMenuItems = Time.time + 0.1f;
		uiSavesList.Initialize();
	}

	public void cb_Profiles()
	{
		ShowProfiles(true);
	}

	void ShowProfiles(bool cancelable)
	{
		profData.CheckProfiles();
		Clear(uiProfilesContainer);
		for (int i = 0; i < profData.maxProfileCount; i++)
			Row(profileItemPrefab, uiProfilesContainer).GetComponent<uiProfileItem>().InitData(i, profData.profileExists[i]);
		ChainRows(uiProfilesContainer);
		uiProfilesCancel.gameObject.SetActive(cancelable);
		ShowPanel(ui_profilesPanel);
	}

	public void cb_ProfileNamePrompt()
	{
		uiProfileNameField.text = profData.GetProfileName(SaveFileMgr.GetProfileIndex());
		ShowPanel(ui_profileNamePanel);
	}

	public void cb_ProfileNameConfirm()
	{
		profData.CreateProfile(SaveFileMgr.GetProfileIndex(), uiProfileNameField.text);
		OpenMenu();
	}

	public void cb_Options()
	{
		optionsData.Retrieve();
		FillOptions();
		ShowPanel(ui_optionsPanel);
	}

	public void cb_OptionsApply()
	{
		OptionsDataContainer o = optionsData;
		o.set_resolution_index = opt_resolution.selectionIndex;
		o.set_detail_level = opt_quality.selectionIndex;
		o.set_fullscreen = opt_fullscreen.selectionIndex > 0;
		o.set_vsync = opt_vsync.selectionIndex > 0;
		o.set_brightness = opt_brightness.value;
		o.set_contrast = opt_contrast.value;
		o.set_enable_sound = opt_sound.selectionIndex > 0;
		o.set_sound_volume = opt_soundVolume.value;
		o.set_enable_music = opt_music.selectionIndex > 0;
		o.set_music_volume = opt_musicVolume.value;
		o.set_authLvlSounds = opt_authLvlSounds.selectionIndex;
		o.set_lang = opt_language.selectionLabels[opt_language.selectionIndex];
		o.set_retroCamera = opt_retroCamera.selectionIndex;
		o.set_retroNight = opt_retroNight.selectionIndex;
		o.set_retroCRT = opt_retroCRT.selectionIndex;
		o.set_retroRoomTransition = opt_retroRoomTransition.selectionIndex;
		o.set_teddyBears = opt_teddyBears.selectionIndex > 0;
		o.set_analytics = opt_analytics.selectionIndex > 0;
		o.Save();
		o.Apply(true);
		OpenMenu();
	}

	/// <summary>
	/// The retro CRT presets and room transitions are counted from the arrays that use them.
	/// </summary>
	void FillOptions()
	{
		OptionsDataContainer o = optionsData;
		string[] res = new string[Screen.resolutions.Length];
		for (int i = 0; i < res.Length; i++) res[i] = Screen.resolutions[i].width + "x" + Screen.resolutions[i].height;
		RetroPostProcess crt = FindObjectOfType<RetroPostProcess>();
		StaticRoomBinding rooms = StaticRoomBinding.GetInstance();
		opt_resolution.InitList(res, o.set_resolution_index);
		opt_quality.InitList(QualitySettings.names, o.set_detail_level);
		opt_fullscreen.InitList(offOn, o.set_fullscreen ? 1 : 0);
		opt_vsync.InitList(offOn, o.set_vsync ? 1 : 0);
		opt_brightness.Set(o.set_brightness);
		opt_contrast.Set(o.set_contrast);
		opt_sound.InitList(offOn, o.set_enable_sound ? 1 : 0);
		opt_soundVolume.Set(o.set_sound_volume);
		opt_music.InitList(offOn, o.set_enable_music ? 1 : 0);
		opt_musicVolume.Set(o.set_music_volume);
		opt_authLvlSounds.InitList(new string[] { "Modern", "Old" }, o.set_authLvlSounds);
		opt_language.InitList(LocalizationSys.ConvertFilenameListToLanguageList(LocalizationSys.GetLocalizationFileList()), LocalizationSys.GetIndexFromLanguage(o.set_lang));
		opt_retroCamera.InitList(offOn, o.set_retroCamera);
		opt_retroNight.InitList(offOn, o.set_retroNight);
		opt_retroCRT.InitList(Steps(crt ? crt.set_scanlinesScale.Length + 1 : 2), o.set_retroCRT);
		opt_retroRoomTransition.InitList(Steps(rooms ? rooms.roomChange_fadeDuration.Length : 1), o.set_retroRoomTransition);
		opt_teddyBears.InitList(offOn, o.set_teddyBears ? 1 : 0);
		opt_analytics.InitList(offOn, o.set_analytics ? 1 : 0);
	}

	static string[] Steps(int count)
	{
		string[] s = new string[Mathf.Max(count, 1)];
		s[0] = offOn[0];
		for (int i = 1; i < s.Length; i++) s[i] = i.ToString();
		return s;
	}

	public void cb_Controls()
	{
		Clear(uiControlsContainer);
		foreach (CustomButton b in InputManager.GetInstance().buttonList)
		{
			InputElementContainer row = Row(controlItemPrefab, uiControlsContainer).GetComponent<InputElementContainer>();
			row.SetData(b);
			row.GetComponentInChildren<Text>(true).text = b.name;
			row.GetComponent<Button>().onClick.AddListener(() => StartRebind(row));
		}
		ChainRows(uiControlsContainer);
		ShowPanel(ui_controlsPanel);
	}

	public void cb_ResetControls()
	{
		InputManager.GetInstance().SetKeysToDefault();
		SaveInputSettings();
		cb_Controls();
	}

	/// <summary>
	/// The next key pressed after the current ones are released becomes the row's key, in the
	/// gamepad column for a joystick button and the keyboard column otherwise; Escape keeps the old
	/// one. Menu navigation is held meanwhile so the key does not also move or submit.
	/// </summary>
	void StartRebind(InputElementContainer row)
	{
		rebindRow = row;
		rebindStage = 1;
		row.keyField[0].text = "...";
		BlockNavigation(true);
	}

	void UpdateRebind()
	{
		if (rebindStage != 2)
		{
			if (Input.anyKey) return;
			if (rebindStage == 3) BlockNavigation(false);
			rebindStage = rebindStage == 3 ? 0 : 2;
			return;
		}
		foreach (KeyCode kc in Enum.GetValues(typeof(KeyCode)))
		{
			if (!Input.GetKeyDown(kc)) continue;
			if (kc != KeyCode.Escape)
			{
				CustomButton data = rebindRow.GetData();
				data.bcode[InputManager.GetIsJoystickKey(kc) ? 1 : 0] = kc;
				InputManager.GetInstance().GetButtonObject(data.name).CopyFrom(data);
				SaveInputSettings();
			}
			rebindRow.SetData();
			rebindStage = 3;
			return;
		}
	}

	void BlockNavigation(bool block)
	{
		FindObjectOfType<EventSystem>().sendNavigationEvents = !block;
		EvSysMovementKeyNavigation nav = FindObjectOfType<EvSysMovementKeyNavigation>();
		if (nav) nav.enabled = !block;
	}

	/// <summary>
	/// Bindings are kept as "input_" + button name, the key names joined by commas; default ones
	/// are not kept.
	/// </summary>
	void SaveInputSettings()
	{
		InputManager im = InputManager.GetInstance();
		bool def = im.IsUsingDefaultKeys();
		foreach (CustomButton b in im.buttonList)
		{
			if (def) PlayerPrefs.DeleteKey("input_" + b.name);
			else PlayerPrefs.SetString("input_" + b.name, string.Join(",", b.bcode));
		}
		if (OnApplyInputSettings != null) OnApplyInputSettings();
	}

	void LoadInputSettings()
	{
		foreach (CustomButton b in InputManager.GetInstance().buttonList)
		{
			if (!PlayerPrefs.HasKey("input_" + b.name)) continue;
			string[] keys = PlayerPrefs.GetString("input_" + b.name, string.Empty).Split(',');
			for (int i = 0; i < keys.Length && i < b.bcode.Length; i++) b.bcode[i] = InputManager.GetKeyCode(keys[i]);
		}
	}

	GameObject Row(GameObject prefab, Transform list)
	{
		GameObject row = Instantiate(prefab);
		row.transform.SetParent(list, false);
		row.SetActive(true);
		if (uiSoundSys.GetInstance()) uiSoundSys.GetInstance().AssignToSingleButton(row.GetComponent<Button>());
		return row;
	}

	static void Clear(Transform list)
	{
		for (int i = list.childCount - 1; i >= 0; i--) DestroyImmediate(list.GetChild(i).gameObject);
	}

	/// <summary>
	/// The shown rows (direct children with a Selectable) move up and down in order; past the ends
	/// the list's ui_prefGuideLayoutUpSel, if any, gives the controls above and below, which are
	/// pointed back at the first and last row.
	/// </summary>
	static void ChainRows(Transform list)
	{
		List<Selectable> rows = new List<Selectable>();
		for (int i = 0; i < list.childCount; i++)
		{
			Selectable s = list.GetChild(i).GetComponent<Selectable>();
			if (s && s.gameObject.activeSelf) rows.Add(s);
		}
		ui_prefGuideLayoutUpSel guide = list.GetComponent<ui_prefGuideLayoutUpSel>();
		int n = rows.Count;
		for (int i = 0; i < n; i++)
		{
			Navigation nav = new Navigation();
			nav.mode = Navigation.Mode.Explicit;
			nav.selectOnUp = i > 0 ? rows[i - 1] : (guide ? guide.upSelectionTarget : null);
			nav.selectOnDown = i < n - 1 ? rows[i + 1] : (guide ? guide.downSelectionTarget : null);
			rows[i].navigation = nav;
		}
		if (!guide || n == 0) return;
		if (guide.upSelectionTarget)
		{
			Navigation up = guide.upSelectionTarget.navigation;
			up.selectOnDown = rows[0];
			guide.upSelectionTarget.navigation = up;
		}
		if (guide.downSelectionTarget)
		{
			Navigation down = guide.downSelectionTarget.navigation;
			down.selectOnUp = rows[n - 1];
			guide.downSelectionTarget.navigation = down;
		}
	}
}
