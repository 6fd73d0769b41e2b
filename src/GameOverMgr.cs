using UnityEngine;
using UnityEngine.UI;


#if UNITY_EDITOR
using UnityEditor;
#endif

public class GameOverMgr : Menu_Base {
	float startTime;

	public GameObject ui_gameOverRoot;
	public GameObject ui_hook_selectionTrg;
	public GameObject ui_loadingElm;
	public CanvasGroup ui_background;

	private static GameOverMgr instance;

	private UnityEngine.EventSystems.EventSystem evSys;
	private bool firstFrameDetect = true;

	public bool gameOverTriggered { get; set; }
	public AudioClip gameoverMusic;
	float redflicker=0;
	const float clearDelay = 3;
	const float fadeInDuration = 2;
	int chopper=5;
	GameObject _dummyNoSel;

    public GameOverMgr() {
    }

    public override void CloseMenu() {
	}

	public override bool IsMenuOpen() {
		return gameOverTriggered;
	}

	private void Awake() {
        instance = this;
    }

	public static GameOverMgr GetInstance() {
		return GameOverMgr.instance;
	}

	protected virtual void OnDestroy() {
        if (GameOverMgr.instance == this)
            GameOverMgr.instance = null;
    }

	public void Rearm() {
		redflicker=0;
		firstFrameDetect=true;
		gameOverTriggered=false;
	}

	private bool IsMenuReadyToUse() {
		if (!ui_background)
			return false;
		return ui_background.alpha >= 1.0f;
	}

	private void ShowLoadScreen() {
		ui_loadingElm.SetActive(true);
		var c = ui_loadingElm.GetComponentsInChildren<uiLocLine>();
		for (var i=0;i<c.Length;i++) {
			c[i].SetLocLine();
		}
	}

	private static SavingManager.SaveCallback eo = null;

	public void Menu_Restart() {
		if (!IsMenuReadyToUse()) return;
		if (InGameMusicSys.GetInstance()) InGameMusicSys.GetInstance().ClearEvent();
		Invoke("internal_Menu_Restart", 0.01f);
		ShowLoadScreen();
	}
	public void Menu_Load() {
		if (!IsMenuReadyToUse()) return;
		if (InGameMusicSys.GetInstance()) InGameMusicSys.GetInstance().ClearEvent();
		Invoke("internal_Menu_Load", 0.01f);
		ShowLoadScreen();
	}
	public void Menu_Exit() {
		if (!IsMenuReadyToUse()) return;
		if (InGameMusicSys.GetInstance()) InGameMusicSys.GetInstance().ClearEvent();
		MenuMgr.GetInstance().cb_MainMenu();

	}

	private void internal_Menu_Restart() {
		Camera.main.backgroundColor = Color.black;
		MenuMgr.GetInstance().cb_RestartLevel();
	}
	private void internal_Menu_Load() {
		Camera.main.backgroundColor = Color.black;
		
		MenuMgr.GetInstance().cb_LoadLastSessionSave();
	}

	private void Start() {
		if (SavingManager.GetInstance()) SavingManager.GetInstance().OnLoaded+=delegate(){Camera.main.backgroundColor=Color.black;};
	}

	// Update is called once per frame
	private void Update() {

		ui_gameOverRoot.SetActive(gameOverTriggered);

		if (!gameOverTriggered) return;

		if (firstFrameDetect) {

			if (JournalMgr.GetInstance()) JournalMgr.GetInstance().stats.AddFailure();
			if (GoogleAnalyticsMgr.GetInstance().AllowSendingAnalytics()) UniversalAnalytics.LogEvent("game_over",SetupManager.GetInstance().currentSetup,0);
			ui_loadingElm.SetActive(false);
			evSys = FindObjectOfType<UnityEngine.EventSystems.EventSystem>();

			evSys.SetSelectedGameObject(ui_hook_selectionTrg);

			if (InGameMusicSys.GetInstance()) InGameMusicSys.GetInstance().RegisterEvent(gameoverMusic,false);

			firstFrameDetect = false;
			startTime=Time.time;
		} 
		if (evSys) {
			GameObject curSel = evSys.currentSelectedGameObject;
			if (curSel) {
				//check if current selected is in this menu
				if (curSel.transform.parent.parent != ui_gameOverRoot.transform)
					evSys.SetSelectedGameObject (ui_hook_selectionTrg);
			} else {
				evSys.SetSelectedGameObject (ui_hook_selectionTrg);
			}
		}

		if (!IsMenuReadyToUse() || redflicker<=clearDelay) {

			uiSoundSys.GetInstance().CancelUIsoundsFor(0.1f);

			if (!_dummyNoSel) {
				_dummyNoSel=new GameObject("Dummy nosel");
				_dummyNoSel.transform.SetParent(ui_gameOverRoot.transform);
				var sel = _dummyNoSel.AddComponent<Selectable>();
				sel.navigation = new Navigation() { mode = Navigation.Mode.None };
			}
			evSys.SetSelectedGameObject(_dummyNoSel);
		}
		else if (_dummyNoSel && evSys.currentSelectedGameObject==_dummyNoSel) {
			evSys.SetSelectedGameObject(ui_hook_selectionTrg);
		}


		if (ui_background) {
			if (redflicker>clearDelay) {
				float fadeProgress=(Time.time-startTime-clearDelay)/fadeInDuration;
				ui_background.alpha=Mathf.Round(fadeProgress*chopper)/chopper;

				Camera.main.backgroundColor=Color.black;
			}
			else {
				ui_background.alpha=0;
				Camera.main.backgroundColor=Color.red*Mathf.Round(Mathf.PingPong(Time.time*4,1))*0.2f;
				redflicker+=Time.deltaTime;
			}
		}
	}
}
