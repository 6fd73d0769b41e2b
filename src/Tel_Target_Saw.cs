/*
 * Runs the kill in two passes. Interact marks a kill as pending and either arms the pre-kill line,
 * running SecondPass when the line ends, or runs SecondPass at once. A completed load clears the
 * pending flag, so a load between the two passes cancels the kill.
 */
using UnityEngine;

public class Tel_Target_Saw : Tel_Target_Base {
	public GameObject corpseObject;
	public GameObject victim;
	public GameObject lvlEndTrigger;
	public string killVid;
	public AnimationSequencerSys aniSeqSys;

	public DialogOverTime dot;
	bool pending = false;
	[LocalizationField]
	public string preKillLine;

	public GameObject activateObj;

	void Start() {
		SavingManager.GetInstance().OnLoaded += () => { pending = false; };
	}

	void SecondPass() {
		// Calls made without a pending kill, such as after a load, do nothing.
		if (!pending) { return; }
		pending = false;

		if (corpseObject) { corpseObject.SetActive (true); }
		if (aniSeqSys) { aniSeqSys.Launch (); }
		if (victim) { victim.SetActive (false); }
		if (lvlEndTrigger) { lvlEndTrigger.SetActive (true); }

		TriggerHandler.FireTrigger (gameObject, "OnTrigger", true, true);
		gameObject.SetActive (false);
	}
	public override void Interact(Telekinesis master) {
		if (pending) { return; }
		pending = true;

		if (activateObj) { activateObj.SetActive(true); }

		if (dot) {
			dot.Arm(preKillLine, false);
			dot.OnLineEnd += SecondPass;
		} else {
			SecondPass();
		}
	}
}
