/*
 * On telekinesis, swaps the victim for its corpse and enables the level-end trigger. It then hides
 * disableObject, launches the sequence, advances an achievement by one and deactivates itself.
 * Each reference is optional.
 */
using UnityEngine;

public class Tel_Target_IceShard : Tel_Target_Base {
	public GameObject victim;
	public GameObject corpseObject;
	public GameObject lvlEndTrigger;
	public GameObject disableObject;
	public AnimationSequencerSys aniSeq;
	public string killVid;
	public override void Interact(Telekinesis m) {
		if (corpseObject) { corpseObject.SetActive (true); }
		if (victim) { victim.SetActive (false); }
		if (lvlEndTrigger) { lvlEndTrigger.SetActive (true); }
		if (disableObject) { disableObject.SetActive (false); }
		if (aniSeq) { aniSeq.Launch (); }
		if (AchievementsMgr.GetInstance ()) { AchievementsMgr.GetInstance ().AdvanceAchievement ("My lucky number", 1); }
		gameObject.SetActive (false);
	}
}
