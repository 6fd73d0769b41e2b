using UnityEngine;

/// <summary>
/// Keeps one of its direct children, the setups (level states), active and applies its day,
/// season, music, start triggers and level-start save.
/// </summary>
public class SetupManager : MonoBehaviour {
	public delegate void SetupActivated();
	public event SetupActivated OnSetupActivated;

	public string currentSetup = string.Empty;

	// Set by the menus on a new game or load, so the click-anywhere start below is skipped.
	[System.NonSerialized]
	public bool initialSetupActivationDone;

	private static SetupManager instance;

	void Awake() {
		instance = this;
		// The setup the scene was laid out with is the one a click resumes.
		for (int i = 0; i < transform.childCount; i++) {
			if (transform.GetChild(i).gameObject.activeSelf) currentSetup = transform.GetChild(i).name;
		}
	}

	public static SetupManager GetInstance() {
		return instance;
	}

	void OnDestroy() {
		if (instance == this) instance = null;
	}

	void Update() {
		// A scene opened without the menu waits for a click anywhere and resumes its setup.
		if (initialSetupActivationDone || !Input.anyKeyDown || currentSetup == string.Empty) return;
		if (MenuStacking.GetInstance() && MenuStacking.GetInstance().IsMenuOpen()) return;
		ActivateSetup(currentSetup);
	}

	/// <summary>
	/// runStartupScripts is false on load: the save already holds what the start triggers did, and
	/// no level-start save is made.
	/// </summary>
	public void ActivateSetup(string name, bool runStartupScripts = true) {
		Transform setup = transform.Find(name);
		if (!setup) {
			Debug.LogError("No setup named " + name);
			return;
		}

		// Only the others are switched off, so a setup activated again keeps its objects running.
		for (int i = 0; i < transform.childCount; i++) {
			transform.GetChild(i).gameObject.SetActive(transform.GetChild(i) == setup);
		}
		currentSetup = name;
		initialSetupActivationDone = true;
		if (IndependentActivatorMgr.GetInstance()) IndependentActivatorMgr.GetInstance().RefreshItemStates();

		if (DaynightMgr.GetInstance()) DaynightMgr.GetInstance().ChooseDay(name);

		SetupActivation_Configurator conf = setup.GetComponent<SetupActivation_Configurator>();
		if (conf) {
			// Season objects hide themselves, so the inactive ones are included.
			foreach (EnvironmentSeasonSys s in Resources.FindObjectsOfTypeAll<EnvironmentSeasonSys>()) s.SetSeason(conf.setupSeason);
			if (InGameMusicSys.GetInstance()) InGameMusicSys.GetInstance().SetDefaultMusic(conf.defaultMusicClip);

			if (runStartupScripts) {
				foreach (GameObject g in conf.startupTriggers) g.FireTrigger();
				if (SavingManager.GetInstance()) SavingManager.GetInstance().SaveGame(true, conf);
			}
		}

		if (OnSetupActivated != null) OnSetupActivated();
	}
}
