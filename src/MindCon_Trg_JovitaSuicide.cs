/*
 * A mind-control target that acts only while weakMind is set and a victim exists. It hides the
 * victim, then shows the corpse and the level-end trigger, launches the animation sequence and
 * optionally advances an achievement; each optional reference is skipped when unset.
 */
using UnityEngine;

public class MindCon_Trg_JovitaSuicide : MindCon_Trg_Base {
	
	public bool weakMind;
	
	public GameObject victim;
	public GameObject corpse;
	public GameObject lvlEndTrg;
	public AnimationSequencerSys aniseq;
	
	public string killVid;
	
	public ItemUseArea requiredArea;
	
	public string achievement = string.Empty;
	
	
	public override bool GetWeakMind(){
		
		return weakMind;
	}
	
	public override void Interact (MindControl m){
		
		if(weakMind && victim){

			// When requiredArea is set, the victim must be inside it; when it is unset, any
			// position passes.
			if(requiredArea && !requiredArea.CheckInside(victim.transform.position)){
				return;
			}

			victim.SetActive(false);

			if(corpse)
				corpse.SetActive(true);
			
			if(lvlEndTrg)
				lvlEndTrg.SetActive(true);
			
			if(aniseq){
				aniseq.Launch();
			}
			
			// An empty achievement name skips the advance.
			if(achievement != string.Empty && AchievementsMgr.GetInstance()){
				AchievementsMgr.GetInstance().AdvanceAchievement(achievement);
			}
		}
	}
}
