/*
 * Fireball target that ignores hits while requireDeactivated is still active. Otherwise it swaps
 * to its corpse, starts the sequence, counts a kill and advances an achievement. EndLevel advances
 * the current journal chapter and activates nextLevel.
 */
using UnityEngine;


public class Combustion_Trg_Will : Combustion_Trg_Base {
	public GameObject requireDeactivated;
	public GameObject corpseObj;

	public AnimationSequencerSys aniSeq;

	public string killVid;

	public string nextLevel = "Setup016";

	public void EndLevel() {
		if(JournalMgr.GetInstance()) {
			JournalMgr.GetInstance().AdvanceJournal(JournalMgr.GetInstance().currentChapter);
		}
		
		SetupManager.GetInstance().ActivateSetup(nextLevel);
	}
	
	public override void Interact(Combustion master) {
		if(requireDeactivated.activeSelf) return;
		
		gameObject.SetActive(false);

		corpseObj.SetActive(true);

		if(aniSeq) aniSeq.Launch();

		JournalMgr.GetInstance().stats.AddCombustionKill();
		
		if(AchievementsMgr.GetInstance()) {
			AchievementsMgr.GetInstance().AdvanceAchievement("Almost there");
		}
	}
}
