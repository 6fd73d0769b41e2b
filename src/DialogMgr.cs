using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Shows queued dialog lines one at a time: speaker name, localized line and the speaker's avatar,
/// with an optional thought-bubble look and an icon over the speaker in the world. A timed line
/// closes after its duration; an indefinite (interrupting) line stays until the player closes it
/// with the skip or use key. Lines are hidden and held while a menu is open unless they allow menus.
/// </summary>
public class DialogMgr : MonoBehaviour {
	public enum CharacterName {
		Lucius,
		Lucifer
	}

	public class DialogData {
		public CharacterName avatar;
		public string namePrefix;
		public string lineId;
		public string suffix;
		public GameObject speaker;
		public bool allowMenus;
		public bool isIndefinite;
		/// <summary>
		/// The player cannot close the line before its timed duration has passed.
		/// </summary>
		public bool disableSkipping;
		public bool useThoughtBubble;

		public DialogData(CharacterName avatar, string namePrefix, string lineId, string suffix, GameObject speakerOrNull, bool allowMenus) {
			this.avatar = avatar;
			this.namePrefix = namePrefix;
			this.lineId = lineId;
			this.suffix = suffix;
			speaker = speakerOrNull;
			this.allowMenus = allowMenus;
		}

		/// <summary>
		/// Indefinite lines last until closed, unless ignoreIndefinite asks for their timed length.
		/// </summary>
		public float GetDuration(bool ignoreIndefinite = false) {
			if (isIndefinite && !ignoreIndefinite) return Mathf.Infinity;
			return GetDialogDurationFromID(lineId);
		}
	}

	/// <summary>
	/// A speaker at least this far from the player takes the camera while speaking (DialogOverTime).
	/// </summary>
	public static float dialogFreezeCancelDistanceThreshold = 1.0f;

	/// <summary>
	/// Timed from the English line, so every language keeps the cutscene timings: one second plus
	/// 0.05 s per character, as MessageMgr times its messages.
	/// </summary>
	public static float GetDialogDurationFromID(string lineId) {
		return 1.0f + 0.05f * LocalizationSys.GetWithKey(lineId, LocalizationSys.GetEnglishLocalizationData()).Length;
	}

	public GameObject dialogBox;
	public Text nameText;
	public Text lineText;
	public Image avatarImage;
	/// <summary>
	/// One sprite per CharacterName, in the enum's order.
	/// </summary>
	public Sprite[] avatarSprites;
	public GameObject thoughtBubbleLook;
	/// <summary>
	/// UI prefab with an Image and a HUDtrackingSys, put over the speaker while its line is open.
	/// </summary>
	public GameObject speechIconPref;

	/// <summary>
	/// After a skip the key press is still held off for this long, so it does not restart a dialog.
	/// </summary>
	float justSkippedDuration = 0.1f;

	public DialogData curData { get; private set; }
	List<DialogData> queue = new List<DialogData>();
	float shownFor;
	float openTime;
	float skipTime = -1f;
	GameObject speechIcon;

	static DialogMgr instance;

	void Awake() {
		instance = this;
		dialogBox.SetActive(false);
	}

	public static DialogMgr GetInstance() {
		return instance;
	}

	protected virtual void OnDestroy() {
		if (instance == this) instance = null;
	}

	bool JustSkipped { get { return Time.time < skipTime + justSkippedDuration; } }

	public bool IsActive { get { return curData != null; } }

	public bool IsActiveOrJustSkipped { get { return IsActive || JustSkipped; } }

	public bool IsInterruptiveActiveOrJustSkipped { get { return (IsActive && curData.isIndefinite) || JustSkipped; } }

	public bool IsPlaying() {
		return IsActive;
	}

	/// <summary>
	/// With null, whether any line is open; otherwise whether a line of that speaker is open or queued.
	/// </summary>
	public bool GetIsDialogOpen(GameObject speakerOrNull) {
		if (curData == null) return false;
		if (speakerOrNull == null || curData.speaker == speakerOrNull) return true;
		for (int i = 0; i < queue.Count; i++) {
			if (queue[i].speaker == speakerOrNull) return true;
		}
		return false;
	}

	public void AddToQueue(DialogData d, bool useThoughtBubble = false) {
		d.useThoughtBubble = useThoughtBubble;
		queue.Add(d);
		if (curData == null) ShowNext();
	}

	/// <summary>
	/// Closes the open line and drops the queued ones.
	/// </summary>
	public void EndDialog() {
		queue.Clear();
		ShowNext();
	}

	void ShowNext() {
		if (speechIcon) Destroy(speechIcon);
		if (queue.Count == 0) {
			curData = null;
			dialogBox.SetActive(false);
			return;
		}

		curData = queue[0];
		queue.RemoveAt(0);
		shownFor = 0f;
		openTime = Time.time;

		nameText.text = curData.namePrefix;
		lineText.text = LocalizationSys.GetWithKey(curData.lineId) + curData.suffix;
		avatarImage.sprite = avatarSprites[(int)curData.avatar];
		if (thoughtBubbleLook) thoughtBubbleLook.SetActive(curData.useThoughtBubble);

		if (speechIconPref && curData.speaker) {
			speechIcon = Instantiate(speechIconPref);
			speechIcon.transform.SetParent(transform);
			speechIcon.GetComponent<HUDtrackingSys>().SetParent(curData.speaker.transform);
		}
		dialogBox.SetActive(true);
	}

	void Update() {
		if (curData == null) return;

		bool hidden = !curData.allowMenus && MenuStacking.GetInstance().IsMenuOpen();
		dialogBox.SetActive(!hidden);
		if (speechIcon) speechIcon.SetActive(!hidden);
		if (hidden) return;

		shownFor += Time.deltaTime;

		// A line opened this frame ignores the press that opened it.
		bool skip = Time.time > openTime && (InputManager.GetInstance().GetSkipKeyDown() || InputManager.GetInstance().GetButtonDown("Use"));
		if (skip && (!curData.disableSkipping || shownFor >= curData.GetDuration(true))) {
			skipTime = Time.time;
			ShowNext();
		} else if (shownFor >= curData.GetDuration()) {
			ShowNext();
		}
	}
}
