/*
 * Fireball target with health. Each accepted hit removes 100, so the default 100 dies on the first
 * hit. Hits are ignored while canCombust is false or while the PriestAI has stagger sustains left.
 * On death it fires OnTrigger, hides itself, advances the optional achievement, counts a kill and
 * places the corpse at its own position.
 */
using System;
using UnityEngine;

public class Combustion_Trg_Priest : Combustion_Trg_Base {
	
	public float health = 100;
	public GameObject corpseObject;
	
	
	public bool canCombust = true;

	public string achievement = String.Empty;
	
	public AnimationSequencerSys aniSeq;
	
	
	PriestAI ai;



	private void Start() {
		ai = GetComponent<PriestAI>();
	}
	
	public override void Interact(Combustion master) {
		if(!canCombust) return;
		
		if(ai) {
			if(ai.staggerSustainsLeft > 0) return;
			ai.AddStun(.5f);
		}
		
		health -= 100;
		
		if(health <= 0) {
			
			TriggerHandler.FireTrigger(gameObject, "OnTrigger");
			
			gameObject.SetActive(false);

			if(achievement != String.Empty && AchievementsMgr.GetInstance()) {
				AchievementsMgr.GetInstance().AdvanceAchievement(achievement);
			}
				
			JournalMgr.GetInstance().stats.AddCombustionKill();
			
			if(corpseObject) {
				corpseObject.SetActive(true);
				corpseObject.transform.position = transform.position;
			}
			
			if(aniSeq) aniSeq.Launch();
		}
	}
}
