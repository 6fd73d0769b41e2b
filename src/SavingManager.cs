/*
 * Saves and restores every SavingInstance_Base in one XML file, under a root with a meta element
 * and one object element per saver keyed by unique_id. Save and Load each gather the savers
 * themselves and then raise events, show a system message and run the debug old-save check. Load
 * also refreshes activation triggers, fades the camera and closes menus. SaveGame and LoadGameAuto
 * choose file names and enforce AllowSaving. Update maps the quick save/load buttons onto them
 * when gameplay state permits. A static instance set in Awake serves GetInstance.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.IO;
using System.Collections.Generic;
using System;

public class SavingManager : MonoBehaviour
{
	public delegate void SaveCallback();
	public event SaveCallback OnSaved = null;
	public event SaveCallback OnLoaded = null;
	public event SaveCallback OnStartedLoading = null;

	public bool logOperations = false;
	public bool saveDebugData = false;

	static SavingManager instance;

	/// <summary>
	/// Blocks quicksaves and LoadGameAuto. SaveGame ignores it when levelStartSave is true.
	/// </summary>
	public bool AllowSaving {
		get => _allowSaving;
		set => _allowSaving = value;
	}

	private bool _allowSaving = true;
	
	public string LastInteractedFile { get; private set; } = null;

	/// <summary>
	/// Comma-separated bracketed save stamps. It grows by one per Save and is replaced on each
	/// Load, becoming ANCIENT when the loaded meta has no history attribute.
	/// </summary>
	private string saveHistoryString = string.Empty;

	public string GetSaveHistory()
	{
		if (saveHistoryString.Length == 0)
		{
			return "NONE";
		}

		return saveHistoryString;
	}

	/// <summary>
	/// Judges only the first entry. ANCIENT counts as old. Otherwise Substring strips the brackets
	/// and the rest is parsed with the pattern Save writes; the save is old when over 7 days have
	/// passed. An unparsable stamp counts as not old.
	/// </summary>
	bool CheckIfOldSave()
	{
		if (saveHistoryString.Length == 0)
		{
			return false;
		}

		var entries = saveHistoryString.Split(',');

		if (entries.Length > 0)
		{
			var firstEntry = entries[0].Trim();

			if (firstEntry == "ANCIENT")
			{
                return true;
			}

			firstEntry = firstEntry.Substring(1, firstEntry.Length - 2);

			DateTime firstStamp;

			if (DateTime.TryParseExact(firstEntry, "yyyy-MM-dd HHmm", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out firstStamp))
			{
				return (DateTime.Now - firstStamp).TotalDays > 7;
			}
			else
			{
				return false;
			}
		}
		else
		{
			return false;
		}
	}

	void DealWithOldSave()
	{
		if (!DebugMgr.DebugAllowed)
		{
			return;
		}

		if (CheckIfOldSave())
		{
			var msg = "DEBUG: Savefile base is over 7 days old.\nSome features might be broken as a result.";

			var mlMsg = new MessageMgr.Message(msg, MessageMgr.MessageType.Fullscreen);
			MessageMgr.GetInstance().AddMessage(mlMsg);
		}
	}

	public void Save(string path, string stamp = "")
	{
		// FindObjectsOfTypeAll also returns inactive objects, so disabled savers are written as
		// well.
		var savingInstances = Resources.FindObjectsOfTypeAll<SavingInstance_Base>();

		var doc = new XmlDocument();

		var root = (XmlElement)doc.AppendChild(doc.CreateElement("root"));

		var meta = (XmlElement)root.AppendChild(doc.CreateElement("meta"));
		meta.SetAttribute("data", stamp);
		meta.SetAttribute("version", uiVersionString.GetVersion());

		// The separator goes only between entries: a second save turns "[a]" into "[a], [b]".
		if (saveHistoryString.Length > 0)
		{
			saveHistoryString += ", ";
		}

		// Appended before the meta attribute is set, so the written history includes this save.
		saveHistoryString += "[" + DateTime.Now.ToString("yyyy-MM-dd HHmm") + "]";

		meta.SetAttribute("history", saveHistoryString);

		for (int i = 0; i < savingInstances.Length; i++)
		{
			var data = savingInstances[i].Save();

			var element = (XmlElement)root.AppendChild(doc.CreateElement("object"));
			element.SetAttribute("id", savingInstances[i].unique_id);
			// Each saver's state is stored as a string attribute. Load matches on the id.
			element.SetAttribute("data", data);
			
			if (saveDebugData)
			{
				element.SetAttribute("helperObjectName", savingInstances[i].name);
			}
		}

		// Events, the log, the message and the old-save check run only after the write; if
		// doc.Save throws they are skipped and LastInteractedFile is unchanged.
		doc.Save(path);
		LastInteractedFile = path;

		if (OnSaved != null)
		{
			OnSaved();
		}

		if (logOperations)
		{
			Debug.Log($"Saved {savingInstances.Length} objects. File: {path}");
		}

		DisplayMsg(LocalizationSys.GetWithKey("ID1194"));
		DealWithOldSave();
	}

	public void Load(string path, bool sendStartEv = false)
	{
		if (!File.Exists(path))
		{
			if (logOperations)
			{
				Debug.Log($"Tried to load unexisting file: {path}");
			}

			DisplayMsg($"Loading failed. File doesn't exist.");
			return;
		}
		// Load raises this only on request. LoadEnum raises it itself before calling Load.
		if (sendStartEv && OnStartedLoading != null)
		{
			OnStartedLoading();
		}

		var savingInstances = Resources.FindObjectsOfTypeAll<SavingInstance_Base>();

		var doc = new XmlDocument();
		// With no resolver, external DTDs and entities are not fetched while parsing.
		doc.XmlResolver = null;
		doc.Load(path);

		// Cleared first so a file without meta ends with an empty history instead of the previous
		// file's.
		saveHistoryString = string.Empty;

		var meta = doc.SelectSingleNode("root/meta");

		if (meta != null)
		{
			var metaE = (XmlElement)meta;

			if (metaE.HasAttribute("history"))
			{
				saveHistoryString = metaE.GetAttribute("history");
			}
			else
			{
				saveHistoryString = "ANCIENT";
			}
		}

		var objects = doc.SelectNodes("root/object");

		var savedData = new Dictionary<string, string>();

		for (int i = 0; i < objects.Count; i++)
		{
			var node = (XmlElement)objects.Item(i);
			var uid = node.GetAttribute("id");

			// For a duplicate id, the first entry is kept and later ones are logged and dropped.
			try {
				savedData.Add(uid, node.GetAttribute("data"));
			} catch (ArgumentException) {
				Debug.Log($"Savefile contains duplicated id:{uid}");
			}
		}

		// File entries with no matching saver are ignored. Savers without an entry are logged and
		// given HandleNoData instead of Load.
		for (int i = 0; i < savingInstances.Length; i++)
		{
			string data = string.Empty;

			if (savedData.TryGetValue(savingInstances[i].unique_id, out data))
			{
				savingInstances[i].Load(data);
			}
			else
			{
				Debug.Log($"Couldn't find saved data for: {i} ({savingInstances[i].unique_id}) [{savingInstances[i].name}, {savingInstances[i].GetType().ToString()}]");
				savingInstances[i].HandleNoData();
			}
		}

		// Roombinding syslite
		if (StaticRoomBinding.GetInstance())
		{
			// Called after every saver has loaded, so the refresh sees restored state.
			StaticRoomBinding.GetInstance().RefreshActivationTriggers();
		}

		if (CameraFadeSys.GetInstance())
		{
			CameraFadeSys.GetInstance().Fade(new CameraFadeSys.ParamData() {
				duration = 0.5f,
				direction = CameraFadeSys.ParamData.Direction.FromColor
			});
		}

		if (MenuStacking.GetInstance())
		{
			MenuStacking.GetInstance().CloseAllMenus();
		}

		if (OnLoaded != null)
		{
			OnLoaded();
		}

		if (logOperations)
		{
			Debug.Log($"Loaded {savingInstances.Length} objects. File: {path}");
		}

		DisplayMsg(LocalizationSys.GetWithKey("ID1195"));
		DealWithOldSave();
	}

	public void ReportIDconflicts()
	{
		// Linear scan against ids seen so far. The first holder of an id is kept, and each later
		// holder is warned about with itself as the log context.
		var idsAlreadyInUse = new List<string>();

		var savingInstances = Resources.FindObjectsOfTypeAll<SavingInstance_Base>();

		for (int i = 0; i < savingInstances.Length; i++)
		{
			bool found = false;

			for (int j = 0; j < idsAlreadyInUse.Count; j++)
			{
				if (idsAlreadyInUse[j] == savingInstances[i].unique_id)
				{
					found = true;
					break;
				}
			}

			if (found)
			{
				Debug.LogWarning($"Duplicated id: {savingInstances[i]} [{savingInstances[i].GetType().ToString()}] {savingInstances[i].unique_id}", savingInstances[i]);
			}
			else
			{
				idsAlreadyInUse.Add(savingInstances[i].unique_id);
			}
		}
	}

	void DisplayMsg(string msg)
	{
		if (MessageMgr.GetInstance())
		{
			MessageMgr.GetInstance().AddMessage(new MessageMgr.Message(msg, MessageMgr.MessageType.System));
		}
	}

	void Awake()
	{
		// The last instance to wake becomes the one GetInstance returns.
		instance = this;
	}

	public static SavingManager GetInstance()
	{
		return instance;
	}

	protected virtual void OnDestroy()
	{
		// Cleared only if still pointing here, so destroying an older duplicate leaves the newer
		// one reachable.
		if (instance == this)
		{
			instance = null;
		}

		OnSaved = null;
		OnLoaded = null;
	}

	public bool checkForIDconflictsOnStart = true;

	void Start()
	{
		// Runs only in the editor.
		if (checkForIDconflictsOnStart && Application.isEditor)
		{
			ReportIDconflicts();
		}
	}

	public IEnumerator SaveEnum(string file, string stamp)
	{
		DisplayMsg(LocalizationSys.GetWithKey("ID1191"));

		// One frame passes between showing the message and the save.
		yield return null;

		Save(file, stamp);

		yield return null;
	}

	public IEnumerator LoadEnum(string file)
	{
		if (OnStartedLoading != null)
		{
			OnStartedLoading();
		}

		DisplayMsg(LocalizationSys.GetWithKey("ID1192"));

		yield return null;

		Load(file);

		yield return null;
	}

	public void SaveGame(bool levelStartSave = false, SetupActivation_Configurator overConf = null)
	{
		// Level-start saves bypass AllowSaving; other saves show the refusal message and stop.
		if (!AllowSaving && !levelStartSave)
		{
			DisplayMsg(LocalizationSys.GetWithKey("ID1193"));
			return;
		}

		// Share the setup activation configurator code for defining this stuff

		SetupActivation_Configurator configurator;

		if (overConf != null)
		{
			configurator = overConf;
		}
		else
		{
			configurator = FindObjectOfType<SetupActivation_Configurator>();
		}

		// Without a configurator nothing is saved and no message is shown.
		if (!configurator)
		{
			return;
		}

		var saveName = configurator.GetCurrentSetupSavename();
		var stampName = configurator.setupGraphicalName;

		// Autosave names come from the setup save name with spaces removed. Manual saves use the
		// quicksave filename.
		var fileName = levelStartSave ? SaveFileMgr.GetAutosaveFilename(saveName.Replace(" ", string.Empty)) : SaveFileMgr.GetQuicksaveFilename();

		// One setup name key, combined with the listed inventory item, swaps the stamp to another
		// localization key.
		if (configurator.setupGraphicalName == "ID1087" && Inventory.GetInstance() && Inventory.GetInstance().HasItem("inv_item_Ratpoison"))
		{
			stampName = "ID1181";
		}

		// The displayed number is the chapter index plus one: index 2 gives "3 - " followed by the
		// stamp key.
		string fullStamp = (configurator.setupChapterIndex + 1).ToString() + " - " + stampName;

		if (!levelStartSave)
		{
			// Only manual saves carry a time; autosave stamps stay fixed per setup.
			fullStamp += " " + DateTime.Now.ToString("yyyy-MM-dd HH:mm");
		}

		Save(fileName, fullStamp);
	}

	public void LoadGameAuto()
	{
		if (!AllowSaving)
		{
			DisplayMsg(LocalizationSys.GetWithKey("ID1193"));
			return;
		}

		// Load the newest available save.

		var saves = SaveFileMgr.GetSavesList(true);

		// Goes through LoadEnum, so the start event and message come a frame before the load. An
		// empty list does nothing.
		if (saves.Length > 0)
		{
			StartCoroutine(LoadEnum(saves[0]));
		}
	}

	void Update()
	{
		// Quick keys are ignored entirely after game over, with no message.
		if (GameOverMgr.GetInstance() && GameOverMgr.GetInstance().gameOverTriggered)
		{
			return;
		}

		var quickSavePressed = InputManager.GetInstance() && InputManager.GetInstance().GetButtonDown("Quick save");
		var quickLoadPressed = InputManager.GetInstance() && InputManager.GetInstance().GetButtonDown("Quick load");

		if (quickSavePressed || quickLoadPressed)
		{
			// Needs the menu and camera singletons present, no FMV or main menu open, the camera
			// not zooming and following the Movement transform, and menu operations enabled.
			// Otherwise the refusal message is shown.
			if (MenuStacking.GetInstance() && CameraFollowing.GetInstance() && !MenuStacking.GetInstance().IsMenuOpen(MenuStacking.MenuMask.FMV) && !MenuStacking.GetInstance().IsMenuOpen(MenuStacking.MenuMask.MainMenu)
				&& !CameraFollowing.GetInstance().IsZooming() && CameraFollowing.GetInstance().TargetAccessor == Movement.GetInstance().transform && !DisableMenuOps.AreMenuOpsDisabled())
			{
				// If both buttons are pressed in one frame, the save runs first, then the load
				// starts.
				if (quickSavePressed)
				{
					SaveGame();
				}

				if (quickLoadPressed)
				{
					LoadGameAuto();
				}
			}
			else
			{
				DisplayMsg(LocalizationSys.GetWithKey("ID1193"));
			}
		}
	}
}
