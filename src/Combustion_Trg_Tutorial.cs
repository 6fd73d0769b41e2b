/*
 * Fireball target that dies on any hit. It hides itself, shows its corpse and counts a kill, then
 * launches its animation if one is set and fires OnTrigger on triggerTrg if one is set.
 */
using UnityEngine;

public class Combustion_Trg_Tutorial : Combustion_Trg_Base {
	
	public GameObject corpseObj;
	public GameObject triggerTrg;
	
	public AnimationSequencerSys aniSys;
	
	public override void Interact(Combustion master) {
		gameObject.SetActive(false);
		corpseObj.SetActive(true);

		JournalMgr.GetInstance().stats.AddCombustionKill();

		if(aniSys) {
			aniSys.Launch();
		}
		
		if(triggerTrg) {
			TriggerHandler.FireTrigger(triggerTrg, "OnTrigger");
		}
	}
}
