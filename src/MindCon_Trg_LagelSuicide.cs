/*
 * A mind-control target that needs several interactions. Each Interact spends one jab and sends
 * PriestAI toward crossObj with ReachedHandler as the callback. ReachedHandler runs the ending
 * once jabsRequiredLeft reaches zero.
 */
using UnityEngine;

public class MindCon_Trg_LagelSuicide : MindCon_Trg_Base {

	PriestAI ai;
	
	public GameObject corpseObject;
	public Transform crossObj;
	public AnimationSequencerSys aniseq;
	
	/// <summary>
	/// Set by Interact and cleared by ReachedHandler, so no new jab starts while one is in
	/// progress.
	/// </summary>
	bool isProceeding;
	
	
	public int jabsRequiredLeft = 5;
	
	// Use this for initialization
	void Start () {
	
		ai = GetComponent<PriestAI>();
	}
	
	private void ReachedHandler(){
		
		// With the default 5, the fifth completed jab brings the count to 0 and runs the ending.
		if(jabsRequiredLeft <= 0){
		
			TriggerHandler.FireTrigger(gameObject, "OnTrigger", true, true);
			
			gameObject.SetActive(false);
	
			if(AchievementsMgr.GetInstance()){				
				AchievementsMgr.GetInstance().AdvanceAchievement("Catholic vengeance");
			}
			
			if(corpseObject){
				corpseObject.SetActive(true);
				corpseObject.transform.position = transform.position;
			}
	
			if(crossObj){
				crossObj.gameObject.SetActive(false);
			}
			
			if(aniseq){
				aniseq.Launch();
			}
		}
		
		// Reset on both paths, including after this object is deactivated.
		isProceeding = false;
	}
	
	public override void Interact (MindControl m){
		
		if(isProceeding)
			return;
		
		// Interact is ignored while the priest is still staggered, and no jab is spent.
		if(ai.staggerSustainsLeft > 0)
			return;
		
		jabsRequiredLeft--;
		
		ai.SetOverride(crossObj, ReachedHandler);
		
		isProceeding = true;
	}
}
