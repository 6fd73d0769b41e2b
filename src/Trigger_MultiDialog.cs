using UnityEngine;

/// <summary>
/// Fires a series of dialogs at timed intervals. Useful for conversations.
/// </summary>
public class Trigger_MultiDialog : MonoBehaviour {

	/// <summary>
	/// Set up the dialogs in a temporal order.
	/// </summary>
	public DialogLine[] dialogs;

	/// <summary>
	/// Optional. Fires an object's OnTrigger when all dialog lines have been shown.
	/// </summary>
	public GameObject endTriggerObject;

	/// <summary>
	/// prevent the player from rushing through the dialogs
	/// </summary>
	public bool disableSkipping = false;

	/// <summary>
	/// Only start the dialog sequence while this object is active in the hierarchy.
	/// </summary>
	public bool requireObjectActiveWhenTriggering = false;

	/// <summary>
	/// The relative time marker for our next dialog to play.
	/// </summary>
	float nextLineTime = 0f;

	/// <summary>
	/// Instead of repeating every N seconds, once the 'next line' is shown, the next line will only be shown when the current one is destroyed.
	/// </summary>
	public bool useInterrupt = false;

	/// <summary>
	/// When true and not interrupting, the end trigger waits until the last line's duration has
	/// passed and the dialog box has closed, instead of firing as soon as the last line is queued.
	/// </summary>
	public bool endTriggerAfterLastDialog = false;

	/// <summary>
	/// Lock camera target if we are interrupting. We want to auto-unlock if we are aborted in the middle of the dialog.
	/// </summary>
	bool _cameraLock = false;

	/// <summary>
	/// We have completed the last dialog, but we want to delay the end-trigger until the dialog finishes closing
	/// </summary>
	bool endTriggerPending = false;

	/// <summary>
	/// Which dialog line to fire next, in an interrupted dialog.
	/// </summary>
	int currentLine = -1;

	/// <summary>
	/// Keep track, while firing dialogs, how fast we are going.
	/// </summary>
	float lastAdvance = Mathf.Infinity;

	/// <summary>
	/// When we finish, we need to delay the end trigger by "duration" of the dialog. 'nextLineTime' includes skip delay.
	/// </summary>
	float pendMinTime = -1f;
	/// <summary>
	/// Counts as playing while lines remain, then until the last timed line's duration has run out
	/// or the last interrupt line is closed.
	/// </summary>
	public bool IsPlaying() {
		if (currentLine >= 0 && currentLine < dialogs.Length) return true;
		return Time.time <= nextLineTime;
	}


	/// <summary>
	/// Spawn the dialog
	/// </summary>
	public void OnTrigger() {
		// Returning here leaves currentLine untouched, so an inactive object never starts or
		// restarts the sequence.
		if (requireObjectActiveWhenTriggering) if (!gameObject.activeInHierarchy) return;

		// Restarting mid-sequence begins again from the first line; zero and negative infinity let
		// the first line fire on the next Update in both timed and interrupt modes.
		currentLine = 0;
		nextLineTime = 0f;
		lastAdvance = Mathf.NegativeInfinity;

	}

	void Start() {
		// After a load, speakers may still hold wait times from the sequence that was running
		// before.
		SavingManager.GetInstance().OnLoaded += this.ResetWaits;
	}


	/// <summary>
	/// The dialogs can underrun each other, because the player talks so slowly. This is a reliable way to flag the player
	/// as 'waiting' when talking to NPCs.
	/// </summary>
	void ResetWaits() {
		// Lines without a speaker, or speakers without BumpSpeak, are skipped.
		for (int i=0; i<dialogs.Length; ++i) {
			if (dialogs[i].speakerHandle) {
				BumpSpeak b = dialogs[i].speakerHandle.GetComponent<BumpSpeak>();
				if (b) b.ResetExternalWaitTime();
			}
		}
	}

	/// <summary>
	/// Deactivation stops the sequence and releases the camera, so a half-finished interrupt dialog
	/// never leaves the camera pinned to a speaker.
	/// </summary>
	void OnDisable() {
		// in case someone aborts our dialog sequence
		currentLine = -1;
		if (useInterrupt) nextLineTime = 0f;
		if (_cameraLock) {
			CameraFollowing.GetInstance().ResetTemporaryTarget();
			_cameraLock = false;
		}
	}

	void Update() {

		// Not started or already finished: only the end bookkeeping below runs.
		if (currentLine < 0 || currentLine >= dialogs.Length) {
			// once the last interrupt line is closed, the sequence no longer counts as playing
			if (useInterrupt && !DialogMgr.GetInstance().GetIsDialogOpen(null)) nextLineTime = 0f;

			// clear the interrupt camera lock when we're done
			if (_cameraLock) {
				if (!DialogMgr.GetInstance().GetIsDialogOpen(null)) {
					CameraFollowing.GetInstance().ResetTemporaryTarget();
					_cameraLock = false;

					// In interrupt mode the end trigger fires here, once the last indefinite
					// dialog has been closed and the camera released.
					if (useInterrupt && endTriggerObject != null) TriggerHandler.FireTrigger(endTriggerObject, "OnTrigger", true, true);
				}
			}

			// after the player hits 'next' on the last dialog, the dialog
			// isn't fully closed, we need to wait for it to close.
			if (endTriggerPending && Time.time > pendMinTime) {
				// Both conditions must hold: the last line's duration has passed and no dialog is
				// still open or closing.
				if (!DialogMgr.GetInstance().GetIsDialogOpen(null)) {
					// after the dialog finishes
					if (!useInterrupt && endTriggerObject != null) 
						TriggerHandler.FireTrigger(endTriggerObject, "OnTrigger", true, true);
					endTriggerPending = false;
					pendMinTime = -1f;
				}
			}

			// Nothing else to play.
			return;
		}

		if (useInterrupt) {
			// Interrupt lines are indefinite, so the next one waits until the player closes the
			// current one.
			if (DialogMgr.GetInstance().GetIsDialogOpen(null)) return;
			if (Time.time < lastAdvance + 0.1f) return; // enforce some time between the last dialog closing
		} else {
			// Timed mode: nextLineTime is the previous line's start plus its duration.
			if (Time.time < nextLineTime) return;
		}
			
		string speakerName = string.Empty;

		// An empty name gives no prefix, so the line shows without "name: ".
		if (dialogs[currentLine].charName != string.Empty) {
			speakerName = dialogs[currentLine].charName + ": ";
		}

		if (dialogs[currentLine].triggerOnThis != null) {
			TriggerHandler.FireTrigger(dialogs[currentLine].triggerOnThis, "OnTrigger", true, true);
		}

		if (DialogMgr.GetInstance()) {
			string pName = speakerName;
			string line = dialogs[currentLine].line;
			string optStr = string.Empty;
			// Every shown line is also recorded in the journal with the same speaker prefix.
			JournalMgr.GetInstance().RegisterLine(pName,line,optStr);

			DialogMgr.DialogData newDialog = new DialogMgr.DialogData(
				dialogs[currentLine].charAvatar,
				speakerName,
				dialogs[currentLine].line,
				string.Empty,
				dialogs[currentLine].speakerHandle,
				true);
			newDialog.disableSkipping = disableSkipping;
			if (useInterrupt) newDialog.isIndefinite = true;

			DialogMgr.GetInstance().AddToQueue(newDialog);
			nextLineTime = Time.time + newDialog.GetDuration();
			// Infinity keeps IsPlaying true until the line is closed, and makes the speaker wait
			// indefinitely, until ResetExternalWaitTime runs.
			if (useInterrupt) nextLineTime = Mathf.Infinity;
		}

		if (dialogs[currentLine].speakerHandle) {
			BumpSpeak bs = dialogs[currentLine].speakerHandle.GetComponent<BumpSpeak>();
			if (bs) {
				// The speaker waits until this line ends; an interrupt line waits indefinitely.
				bs.ExternalWaitTime = nextLineTime;
			}
		}

		// stop the previous bumpspeak
		if (currentLine > 0 && useInterrupt) {
			// Only interrupt mode releases the previous speaker here; timed mode releases every
			// speaker together after the last line.
			GameObject pCharacter = dialogs[currentLine-1].speakerHandle;
			if (pCharacter) {
				BumpSpeak bs = pCharacter.GetComponent<BumpSpeak>();
				if (bs) {
					// next it should return to whatever normal it was doing
					bs.ResetExternalWaitTime();
				}
			}
		}

		// dialog interrupts lock the temporary target to the speaker
		if (useInterrupt && dialogs[currentLine].speakerHandle) {
			// The camera holds the speaker for up to 60; the lock flag lets the end or an abort
			// release it early.
			CameraFollowing.GetInstance().SetTargetFor(dialogs[currentLine].speakerHandle.transform,60f);
			_cameraLock = true;
		}
		currentLine++;
		lastAdvance = Time.time;

		// Last line queued: the end trigger fires immediately, is deferred, or in interrupt mode
		// is left to the camera-lock branch above.
		if (currentLine >= dialogs.Length) {
			if (endTriggerObject != null && !useInterrupt) {
				
				if (endTriggerAfterLastDialog) {
					endTriggerPending = true;
					// Defer at least until the last line's duration has elapsed.
					pendMinTime = nextLineTime;
				} else {
					TriggerHandler.FireTrigger(endTriggerObject, "OnTrigger", true, true);
				}
			}

			// reset the speakers' wait times
			ResetWaits();
		}
	}

	[System.Serializable]
	/// <summary>
	/// Holds information relevant to the speaker and her line.
	/// </summary>
	public class DialogLine {
		public string charName;
		public DialogMgr.CharacterName charAvatar;
		public GameObject speakerHandle;
		public GameObject triggerOnThis;

		[LocalizationField]
		public string line;
	}
}
