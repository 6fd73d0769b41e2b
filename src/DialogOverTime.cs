/*
 * Plays a list of dialog line IDs one at a time. Each line is queued with DialogMgr and recorded
 * in JournalMgr, and when the list runs out the component fires its triggers and the OnLineEnd
 * event. Lines come from initialDialog on the first Update, or from Arm, which sets hasInited so
 * that load is skipped. nextLineTime gates each next line, but in interrupting mode the gate is
 * whether DialogMgr still shows this object's dialog. prepTrig is set when a line is shown and
 * cleared after the end handlers run, so they run once per sequence.
 */
using UnityEngine;

public class DialogOverTime : MonoBehaviour
{
	public delegate void OnLineEndDel ();

	public string charName;
	[LocalizationField]
	public string localizedCharName;
	public DialogMgr.CharacterName charAvatar;
	public string[] lines;
	[LocalizationField]
	public string[] initialDialog;
	public Vector2 offset;
	public bool useWorldPosition = true; //Adding this is safer than readjusting offsets in many prefabs.
	public event OnLineEndDel OnLineEnd;
	public GameObject fireTriggerAfterEnd;
	public bool disableObjectAfterEnd = true;
	public bool useThoughtBubble;
	public DisableAction npcDisableAction;
	public int currentLine = 0;
	[System.NonSerialized]
	public float nextLineTime = 0.0f;
	public string CharacterName
	{
		// An empty key falls back to the plain charName; otherwise the key is looked up through
		// LocalizationSys.
		get { return localizedCharName.Length > 0 ? LocalizationSys.GetWithKey(localizedCharName) : charName; }

	}

	public bool refocusCameraOnSpeech = true;
	public bool showInGameSpeechIcon = true;
	public Texture2D speechBubble;
	public bool allowNPCtoLockCamera = true;
	public bool allowDuringMenus = false; //Speech should only draw during menus (same for flash FX) if this is true.
	bool isInterrupting = false;

	public bool IsSpeaking()
	{
		// Stays true while DialogMgr still shows dialog for this object, even after every line has
		// been queued.
		if (DialogMgr.GetInstance().GetIsDialogOpen(gameObject)) return true;
		return (currentLine < lines.Length);
	}

	float GetLineDuration() { return GetLineDuration(currentLine); }
	float GetLineDuration(int ind)
	{
		// An index past the end gives zero, so GetLineDuration() on a finished or empty list
		// returns 0.
		if (lines.Length <= ind) return 0.0f;
		return DialogMgr.GetDialogDurationFromID(lines[ind]);
	}
	public float GetTotalDuration()
	{
		float f = 0;
		for (int i = 0; i < lines.Length; i++) f += GetLineDuration(i);
		return f;
	}
	public GameObject CustomTrigger
	{
		get;set;
	}
	void ShowLine()
	{
		string name = string.Empty;
		// With charName "Guard" this gives the prefix "Guard: "; a blank name leaves no prefix.
		if(CharacterName != string.Empty) name = CharacterName + ": ";

		if(JournalMgr.GetInstance() && lines.Length > 0)
		{
			//Register to the journal.
			if(DialogMgr.GetInstance())
			{		
				string prefix = name;
				// Update only calls ShowLine while currentLine < lines.Length, so this index is in
				// range.
				string lineId = lines[currentLine];
				string suffix = string.Empty;
				JournalMgr.GetInstance().RegisterLine(prefix, lineId, suffix);
				DialogMgr.DialogData d = new DialogMgr.DialogData(charAvatar, prefix, lineId, suffix, showInGameSpeechIcon ? gameObject : null, allowDuringMenus);
				if (isInterrupting) d.isIndefinite = true;
				DialogMgr.GetInstance().AddToQueue(d, useThoughtBubble); 
				nextLineTime = Time.time + d.GetDuration(true);
				// An interrupting line never times out; Update instead waits for DialogMgr to
				// close this object's dialog.
				if (isInterrupting) nextLineTime = Mathf.Infinity;
			}

			//Lock the camera on the NPC. This is a "hook", so other events can release it.
			if (DialogMgr.GetInstance().GetIsDialogOpen(gameObject) && !CameraFollowing.GetInstance().HasTemporaryTarget && allowNPCtoLockCamera) 
			{
				float distance = (Movement.GetInstance().transform.position - transform.position).magnitude;
				// The camera locks only when the player is at least the threshold distance away,
				// or when interrupting.
				if(distance >= DialogMgr.dialogFreezeCancelDistanceThreshold || isInterrupting)
				{
					CameraFollowing.GetInstance().SetTargetFor(transform, 60.0f);
					// Marks that this component set the temporary target, so Update only releases
					// a hook it took itself.
					_hasCamHook = true;
				}
			}
		}
	}

	public void Clear()
	{
		lines = new string[0];
		currentLine = 0;
	}
	
	public void Arm(string line, bool interrupt = false) { Arm(new string[] { line }, interrupt); }
	public void Arm(string[] ln, bool interrupt = false)
	{
		gameObject.SetActive(true);
		lines = ln;
		currentLine = 0;
		// A value of -1 makes Time.time > nextLineTime true on the next Update, so the first armed
		// line shows at once.
		nextLineTime = -1.0f;
		isInterrupting = interrupt;
		// Armed lines replace the initial dialog, which Update's init routine would otherwise load.
		hasInited = true;

		CustomTrigger = null; //Remove any triggers.
	}

	[System.NonSerialized]
	public bool hasInited = false;
	private bool prepTrig = false;

	public enum DisableAction
	{
		SpeakWhenNotVisible,
		PauseWhenNotVisible,
		StopWhenNotVisible,
	}

	Route _rt;

	bool _hasCamHook = false;

	void Update ()
	{
		//Cancel signal.
		if(MenuStacking.GetInstance().IsMenuOpen(MenuStacking.MenuMask.Journal | MenuStacking.MenuMask.Inventory)) return;
		if (!allowDuringMenus && MenuStacking.GetInstance().IsMenuOpen(null)) return;

		//Release the camera hook.
		if (refocusCameraOnSpeech && DialogMgr.GetInstance() && !MenuStacking.GetInstance().IsMenuOpen(MenuStacking.MenuMask.FMV) && _hasCamHook && !DialogMgr.GetInstance().GetIsDialogOpen(gameObject))
		{
			CameraFollowing.GetInstance().ResetTemporaryTarget();
			_hasCamHook = false;
		}
		
		//Init routine.
		if (!hasInited)
		{
			//Grab initial line if it exists.
			if (initialDialog.Length > 0)
			{
				var l = new System.Collections.Generic.List<string>();
				for (int i = 0; i < initialDialog.Length; i++) l.Add(initialDialog[i]);
				lines = l.ToArray();
			}

			// Initial dialog waits the first line's own duration before that line is shown; armed
			// lines skip this.
			nextLineTime = Time.time + GetLineDuration();
			currentLine = 0;

			hasInited = true;
		}

		if (npcDisableAction != DisableAction.SpeakWhenNotVisible)
		{
			if (!_rt) _rt = GetComponent<Route>();
			if (_rt && (!_rt.GetVisible() || MessageMgr.GetInstance().msgHostFullscreen.gameObject.activeSelf))
			{
				switch (npcDisableAction)
				{
					case DisableAction.PauseWhenNotVisible: return;
					// Jumping to the end drops the remaining lines; the end handlers below still
					// run if a line was already shown.
					case DisableAction.StopWhenNotVisible: currentLine = lines.Length; break;
				}

			}
		}

		bool okToShowDialog = true;

		if (DialogMgr.GetInstance() && DialogMgr.GetInstance().curData != null)
		{
			// When the current dialog allows menus, the FMV and main menu check below is skipped.
			if (DialogMgr.GetInstance().curData.allowMenus) okToShowDialog = false;
		}

		if (okToShowDialog && MenuStacking.GetInstance().IsMenuOpen(MenuStacking.MenuMask.FMV | MenuStacking.MenuMask.MainMenu)) return;

		// Example: a line shown at 10s with a 3s duration lets the next one show after 13s.
		bool triggerOK = Time.time > nextLineTime;
		//If we're the dialog, wait until we finish.
		if (isInterrupting) triggerOK = !DialogMgr.GetInstance().GetIsDialogOpen(gameObject);

		//Display next line.
		if (triggerOK && currentLine < lines.Length)
		{
			ShowLine();

			currentLine++;

			prepTrig = true;
		}
		//If we're done, inform the listeners.
		else if(prepTrig && triggerOK && currentLine >= lines.Length && currentLine > 0)
		{
			//Trigger chaser trigger.
			if (fireTriggerAfterEnd)
			{
				TriggerHandler.FireTrigger(fireTriggerAfterEnd);
			}
			if (CustomTrigger)
			{
				TriggerHandler.FireTrigger(CustomTrigger);
				// Cleared after firing, so a custom trigger applies to one sequence only.
				CustomTrigger = null;
			}

			//Broadcast that we're done.
			if (OnLineEnd != null)
			{
				OnLineEnd();
				// Subscribers are dropped after one call and must subscribe again for the next
				// sequence.
				OnLineEnd = null;
			}	

			//Done. No need to hook something else to mean we're ending.
			prepTrig = false;
		}
	}
}
