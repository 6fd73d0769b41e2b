/*
 * Fireball boss target whose health is mirrored on hpBar; the bar is shown while the object is
 * enabled and refreshed after save loads. Each hit stuns, flickers and removes 33, so the default
 * 100 dies on the fourth hit (67, 34, 1, -32). Death shows the corpse, counts a kill, starts the
 * sequence, advances an achievement and advances the journal. CutsceneEnd then activates
 * nextLevel.
 */
using UnityEngine;

public class Combustion_Trg_Wayne : Combustion_Trg_Base {
	
	public string killVid;
	
	public float health = 100;
	WayneAI ai;
	
	public HealthBarSys hpBar;
	public GameObject corpseObject;
	
	public AnimationSequencerSys anisys;
	
	public string nextLevel = "Setup012";
	
	private void Start() {
		ai = GetComponent<WayneAI>();
		
		hpBar.Health = health;
		hpBar.maxHealth = health;
		hpBar.SetVisible(true);
		
		// After a load this only resyncs the bar with the current health field; health itself is
		// not changed.
		SavingManager.GetInstance().OnLoaded += delegate() { hpBar.Health = health; };
	}
	
	void OnEnable() {
		if(hpBar) {
			hpBar.SetVisible(true);
		}
	}
	
	private void OnDisable() {
		if(hpBar) {
			hpBar.SetVisible(false);
		}
	}
	
	public override void Interact(Combustion master) {
		ai.AddStun(.25f);
		ai.AddFlicker(2f);
		
		health -= 33;
		hpBar.Health = health;
		
		hpBar.SetVisible(true);
		
		if(health <= 0) {
			
			hpBar.SetVisible(false);

			if(corpseObject) {
				corpseObject.SetActive(true);
				corpseObject.transform.position = transform.position;
			}
			
			JournalMgr.GetInstance().stats.AddCombustionKill();
			
			if(anisys) anisys.Launch();
			
			gameObject.SetActive(false);
			
			if(AchievementsMgr.GetInstance()) {
				AchievementsMgr.GetInstance().AdvanceAchievement("Seven to eleven");
			}
			
			
			var jMgr = JournalMgr.GetInstance();
			if(jMgr) {
				JournalMgr.GetInstance().AdvanceJournal(jMgr.currentChapter);
			}
		}
	}
	
	public void CutsceneEnd() {
		SetupManager.GetInstance().ActivateSetup(nextLevel);
	}
}
