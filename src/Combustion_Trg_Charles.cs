/*
 * Fireball target that replaces itself with its corpse, launches its animation sequence and fades
 * the camera in from colour. It advances an achievement only when no spotting has been recorded.
 * CutsceneEnd opens the credits.
 */
using UnityEngine;

public class Combustion_Trg_Charles : Combustion_Trg_Base {
	
	public GameObject corpseObject;
	
	public AnimationSequencerSys aniSys;

	public string killVid_puzzle;


	public void CutsceneEnd() {
		if(MenuMgr.GetInstance()) {
			MenuMgr.GetInstance().cb_Credits();
		}
	}
	
	public void CustomCombustionTrigger() {
		// Passes null as master, which Interact never reads.
		Interact(null);
	}
	
	public override void Interact(Combustion m) {
		corpseObject.SetActive(true);
		aniSys.Launch();
		
		this.gameObject.SetActive(false);
		
		if(CameraFadeSys.GetInstance()) {
			CameraFadeSys.GetInstance().Fade(new CameraFadeSys.ParamData() {
				duration = 1.0f,
				direction = CameraFadeSys.ParamData.Direction.FromColor
			});
		}

		if(JournalMgr.GetInstance() && AchievementsMgr.GetInstance()) {
			if(JournalMgr.GetInstance().stats.spottings == 0) {
				AchievementsMgr.GetInstance().AdvanceAchievement("Devil's assasin.");
			}
		}
	}
}
