/*
 * A mind-control target that acts once the gun is placed and the victim exists. It sends this NPC
 * along targetRoute, clears its animation override, hides requiredDestinationObject and advances
 * an achievement.
 */
using UnityEngine;

public class MindCon_Trg_JamesSuicide : MindCon_Trg_Base {
	
	public string nextLevel = "Setup013";
	
	public ItemTrigger_PlaceItem gunPlacement;
	
	public WaypointData targetRoute;
	
	public GameObject victim;
	
	public GameObject corpse;
	
	public string killVid;
	
	public ItemUseArea requiredArea;
	
	public void CutsceneEnd(){
		
		SetupManager.GetInstance().ActivateSetup(nextLevel);
	}
	
	public override void Interact (MindControl m){
		
		if (gunPlacement.hasPlaced && victim) {

			// When requiredArea is set, the victim must be inside it; when it is unset, the area
			// check is skipped.
			if(requiredArea && !requiredArea.CheckInside(victim.transform.position)){
				return;
			}

			Route rt = GetComponent<Route>();

			if(rt){
				rt.SetRoute(targetRoute);
			}
			NpcAnimationMgr ani = GetComponent<NpcAnimationMgr>();
			
			if(ani){
				// An empty string replaces any override animation on the NPC.
				ani.overrideAnimation = string.Empty;
			}
			
			if(requiredDestinationObject){
				requiredDestinationObject.SetActive(false);
			}
			
			if(AchievementsMgr.GetInstance()){
				// Advanced only when the achievements manager exists.
				AchievementsMgr.GetInstance().AdvanceAchievement("No for homeschooling");
			}
		}
	}
}
