/*
 * On telekinesis, drops the piano when the sibling WorldInteraction_PianoFix is mid-fix or the
 * victim is active, unless SpotOnSight reports a detection. The kill advances an achievement,
 * swaps the victim for the corpse, launches the sequence, enables the level-end trigger, disables
 * objects and cancels the pending EndFix.
 */
using UnityEngine;

public class Tel_Target_Piano : Tel_Target_Base {
	public GameObject victim;
	public GameObject corpseObject;
	public GameObject lvlEndTrigger;
	public string killVid;
	public GameObject disableOnKill;
	public AnimationSequencerSys aniSeqSys;
	public SpotOnSight checkAlertingForThis;
	public override void Interact(Telekinesis m) {
		// victim must be assigned for this check to run.
		if (GetComponent<WorldInteraction_PianoFix>().isFixing || victim.activeSelf) {
			if (checkAlertingForThis && checkAlertingForThis.DetectionChecks()) { Debug.Log ("Aborted the cutscene due to a detection."); return; }
			if (AchievementsMgr.GetInstance()) { AchievementsMgr.GetInstance().AdvanceAchievement("Getting the hang of it", 1); }
			if (corpseObject) { corpseObject.SetActive (true); }
			if (aniSeqSys) { aniSeqSys.Launch (); }
			if (victim) { victim.SetActive (false); }
			if (lvlEndTrigger) { lvlEndTrigger.SetActive (true); }

			gameObject.SetActive (false);
			if (disableOnKill) { disableOnKill.SetActive (false); }


			GetComponent<WorldInteraction_PianoFix>().CancelInvoke("EndFix");
		}
	}

	public override void Cancel() {
	}
}
