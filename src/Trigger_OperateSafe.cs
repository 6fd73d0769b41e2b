/*
 * Runs a combination-safe screen. OnTrigger opens it, and Update turns the dial from left and
 * right input and checks each Use press against the parsed code. A full match calls GiveItem,
 * which hands out the item and schedules DeferredClose. The isOperating property is the one switch
 * for the screen: changing it resets progress, swaps the music and turns player movement on or
 * off. A static reference lets other code ask whether the screen is open.
 */
using UnityEngine;
using UnityEngine.UI;

public class Trigger_OperateSafe : MonoBehaviour {


	public Image[] progressImgs;
	public Image outerRing;
	public Image innerRing;
	public Sprite[] outerRingSprites;
	public Sprite[] innerRingSprites;
	public GameObject openedHandle;

	/// <summary>
	/// Cached by IsSafeScreenOpen. It holds the first safe found, so when there are several safes
	/// only that one is reported.
	/// </summary>
	static Trigger_OperateSafe _safe = null;

	public string containedItem = "inv_item_Gun";

	public string correctCode = string.Empty;

	float _cantUseTime = -1f;

	public static bool IsSafeScreenOpen() {
		if (!_safe) {
			Trigger_OperateSafe[] safes = Resources.FindObjectsOfTypeAll<Trigger_OperateSafe>();
			if (safes.Length > 0) {
				_safe = safes[0];
			}
		}

		if (_safe) {
			return _safe.isOperating;
		}

		return false;
	}

	bool _isOperating = false;
	public AudioClip safeMusic;

	void Start () {
		if (SavingManager.GetInstance()) SavingManager.GetInstance().OnLoaded += this.DeferredClose;

		// correctCode must hold integers separated by dashes or spaces; any piece that doesn't
		// parse makes Convert.ToInt32 throw here.
		string[] codePiecesStr = correctCode.Split(new char[] {'-',' '});
		codePieces = new int[codePiecesStr.Length];
		for (int i=0; i<codePieces.Length; ++i) {
			codePieces[i] = System.Convert.ToInt32(codePiecesStr[i]);
		}

	}
	
	int[] codePieces;
	int currentIndex = 0;


	public void OnTrigger() {
		// Ignored while the inventory lock time is still at or ahead of now.
		if (Inventory.GetInstance().InventoryLocked >= Time.time) return;

		isOperating = true;
	}

	/// <summary>
	/// Schedules a closing for the lock. 
	/// Normally the lock gets closed by an event, but if the game is loaded while the lock is being used, when the NPC walks to the lock
	/// the lock disappers, we need to re-disable it when the game is loaded.
	/// </summary>
	void DeferredClose() {
		gameObject.SetActive(false);
		ui_root.SetActive(false);
		isOperating = false;
	}

	void GiveItem() {
		if (Inventory.GetInstance()) 
			Inventory.GetInstance().AddItem(containedItem,true);

		// Requires an IndependentActivator on this object.
		GetComponent<IndependentActivator>().isCollected = true;

		if (openedHandle != null) {
			openedHandle.SetActive(true);
		}


		Invoke("DeferredClose", .5f);

		// The achievement only advances when the player doesn't hold the combination item at the
		// moment of opening.
		if (Inventory.GetInstance() && !Inventory.GetInstance().HasItem("inv_item_SafeCombination")) if (AchievementsMgr.GetInstance()) 
			AchievementsMgr.GetInstance().AdvanceAchievement("Sherlock");

		// Runs 0.1 s after the deferred close.
		Invoke("deferred_JournalUpdate", .500f + .100f);
		if (AudioMgr.GetInstance()) {
			AudioMgr.GetInstance().PlaySound("lock_open",false,1f);
		}

	}

	void deferred_JournalUpdate() {
		int ch14 = 11;

		if (ch14 == JournalMgr.GetInstance().currentChapter)
			JournalMgr.GetInstance().AdvanceJournal(ch14,2);
	}


	public Text selectedNumberObj;
	public RectTransform wheelObj;
	public GameObject progressContainer;
	public GameObject ui_root;
	/// <summary>
	/// The setter resets progress and the dial and switches music only on a real change. It always
	/// writes the Movement enabled flag, so the player can't walk while the screen is open.
	/// </summary>
	public bool isOperating {	
		get {
			return _isOperating;
		}
		set {

			if (_isOperating != value) {
				currentIndex = 0;
				angle = 0;

				if (value == true && openedHandle != null) {
					this.openedHandle.SetActive(false);
				}

				SetMusic(value);
			}
			_isOperating = value;

			if (Movement.GetInstance())
				Movement.GetInstance().enabled = !value;
		}
	}

	void SetMusic(bool play) {
		if (play) {
			InGameMusicSys.GetInstance().RegisterEvent(safeMusic,true);
		} else {
			InGameMusicSys.GetInstance().ClearEvent();
		}
	}

	float angle = 0;

	int visnum = 0;
	void Update() {
		//close on any menu open...
		if (GameOverMgr.GetInstance()) if (GameOverMgr.GetInstance().gameOverTriggered) isOperating = false;
		if (MenuStacking.GetInstance()) if (MenuStacking.GetInstance().IsMenuOpen(MenuStacking.MenuMask.MainMenu)) isOperating = false;

		// UI visibility follows isOperating every frame, including after the closes above.
		ui_root.SetActive(isOperating);

		if (isOperating) {
			// close any other menu currently open
			if (Inventory.GetInstance()) Inventory.GetInstance().CloseMenu();
			if (JournalMgr.GetInstance()) JournalMgr.GetInstance().CloseMenu();
			if (MapMgr.GetInstance()) MapMgr.GetInstance().CloseMenu();
		}

		// Dial input is skipped while any menu is open.
		if (MenuStacking.GetInstance().IsMenuOpen()) {
			return;
		}
		if (!isOperating) return;

		float anglespeed = 40f;

		if (InputManager.GetInstance().GetButton("Move Left")) {
			angle -= anglespeed * Time.deltaTime;
		}

		if (InputManager.GetInstance().GetButton("Move Right")) {
			angle += anglespeed * Time.deltaTime;
		}

		if (InputManager.GetInstance().GetButtonDown("Move Down")) {
			isOperating = false;
		}
		if (InputManager.GetInstance().GetEscKeyDown()) {
			isOperating = false;
			if (MenuMgr.GetInstance()) MenuMgr.GetInstance().CloseMenu();
		}

		// Keeps angle within 0 to 360 after this frame's turn; the dial moves 40 degrees per
		// second.
		if (angle < 0) angle += 360;
		if (angle > 360) angle -= 360;

		int prevnum = visnum;
		// Maps the angle to a number from 0 to 99. For example, 180 degrees gives 50, and 358.5
		// rounds to 100, which wraps to 0.
		float newvisnum = Mathf.Round(angle/360f * 100f);
		if (newvisnum > 99.5f) {
			newvisnum = 0;
		}
		visnum = (int)(newvisnum);

		// The index guard stops further presses from counting once the code is complete, until a
		// reopen resets currentIndex.
		if (InputManager.GetInstance().GetButtonDown("Use") && currentIndex < codePieces.Length) {
			if (visnum == codePieces[currentIndex]) {
				++currentIndex;
				// correct combo
				if (AudioMgr.GetInstance())
				AudioMgr.GetInstance().PlaySound("button",false,1f);

			} else {
				// A wrong number restarts the whole code from its first piece.
				currentIndex = 0;

				// incorrect combo
				if (AudioMgr.GetInstance())
				AudioMgr.GetInstance().PlaySound("invalid_action",false,1f);
			}

			if (currentIndex >= codePieces.Length) {
				GiveItem();
				if (AudioMgr.GetInstance())
					AudioMgr.GetInstance().PlaySound("button",false,1f);
			}
		}

		selectedNumberObj.text = visnum.ToString();


		// Wheel rotation
		if (wheelObj) {
			wheelObj.transform.localEulerAngles = new Vector3(0,0, -angle);
		}	

		if (prevnum != visnum) {
			// change ring sprite
			outerRing.sprite = (outerRing.sprite == outerRingSprites[1])?outerRingSprites[0]:outerRingSprites[1];
		}

		// With 8 sprites, 100 degrees gives floor(2.22), so sprite 2.
		innerRing.sprite = innerRingSprites[Mathf.FloorToInt(angle/360f * innerRingSprites.Length)];

		for (int i=0; i<progressImgs.Length; ++i) {
			// Pieces already entered show green and the remaining ones yellow.
			Color newCol = (i < currentIndex)?new Color32(64, 224, 64, 255):new Color32(225, 225, 64, 255);
			progressImgs[i].color = newCol;
		}



	}

}
