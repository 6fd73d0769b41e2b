/*
 * Memory-erase player power. On the button press it checks that the target is usable and pays
 * mana, then calls Interact on the targeted Confusion_Trg_Base. After that it counts the use,
 * shows an icon, dispatches the power event and plays a sound. A delayed-alert guard is usable
 * only while its alert runs; any other Confusion target is always usable.
 */
using UnityEngine;

public class Confusion : Power_Base {
	
	public override bool IsPowerUsableToTarget() {
		if(TargetingMgr.GetInstance() == null) return false;
		var tar = TargetingMgr.GetInstance().GetCurrentTarget();
		if(tar == null) return false;
		
		var trg = tar.GetComponent<Confusion_Trg_Base>();
		if(trg == null) {
			return false;
		} else {
			
			var delayed = trg as Confu_Trg_DelayedAlert;
			if(delayed) return delayed.alert;
		}
		
		return true;
	}
	
	void Update() {
		if(!GetIsAllowed()) return;
		
		if(InputManager.GetInstance() && InputManager.GetInstance().GetButtonDown("Memory erase")) {
			if(!IsPowerUsableToTarget()) return;
			if(!DoManaCost()) return;
			
			var trg = GetFromTargeting<Confusion_Trg_Base>();
			if(trg) {
				trg.Interact(this);
				
				if(JournalMgr.GetInstance()) {
					JournalMgr.GetInstance().stats.AddConfusion();
				}
				
				hudIconSpawner.GetInstance().Spawn(transform, hudIconSpawner.SpawnType.PowerMindWipe);
				DispatchPowerUseEvent();
				
				if(AudioMgr.GetInstance()) {
					AudioMgr.GetInstance().PlaySound("memoryerase");
				}
			}
			
			powerActive = true;
		}
	}
}
