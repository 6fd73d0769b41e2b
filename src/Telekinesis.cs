/*
 * Telekinesis power. Pressing the button on a target spends mana and makes that target
 * CurrentTarget, which drains mana every frame until release or until mana runs out. A levitation
 * target is interacted with at once. Any other target becomes the deferred target and fires only
 * after the button is held for deferredTelekinesisActivationDuration, with progress shown on the
 * health bar. Releasing the button cancels both.
 */
using UnityEngine;

public class Telekinesis : Power_Base {
	
	Tel_Target_Base _curTrg;

	GameObject _trgGo;

	public Tel_Target_Base CurrentTarget{
		get{
			return _curTrg;
		}set{
			_curTrg = value;
		}
	}

	public float powerDrain = 40;

	float deferredTelekinesisActivationDuration = 1;

	public override bool IsPowerUsableToTarget(){

		if (!TargetingMgr.GetInstance ()) {
			return false;
		}

		GameObject m = TargetingMgr.GetInstance().GetCurrentTarget();

		if (!m)
			return false;

		// Caches the last matching object, so repeated per-frame checks skip GetComponent.
		if(_trgGo == m)
			return true;

		bool isTarget;
		// The assignment inside the condition turns the component into a bool through Unity's
		// implicit conversion.
		if(isTarget = m.GetComponent<Tel_Target_Base>()){
			_trgGo = m;
		}

		return isTarget;
	}

	Tel_Target_Base _deferredTarget;
	float _defTrg_startTime;

	public bool isLevitating{
		get{
			// True for any current target, whether deferred or levitating.
			return CurrentTarget != null;
		}
	}

	public void ClearTarget(){
		CurrentTarget = null;
	}

	public void Cancel(){

		if(CurrentTarget){
			// Notifies the target before it is forgotten.
			CurrentTarget.Cancel();
		
			CurrentTarget = null;
		}
	}

	Tel_Target_Base DeferredTarget{
		get{
			return _deferredTarget;		
		}set{

			_deferredTarget = value;

			// Any assignment, including null, restarts the hold timer; the bar is shown purple
			// only while a target is deferred.
			_defTrg_startTime = Time.time;

			HealthBarSys.GetInstance ().SetVisible (_deferredTarget);
			HealthBarSys.GetInstance ().SetBarType (_deferredTarget?HealthBarSys.BarType.Purple:HealthBarSys.BarType.Normal);
		}
	}

	public void ResetTimer(){
		if (_deferredTarget) {
			_defTrg_startTime = Time.time;
		}
	}

	void Update () {
		
		if(!InputManager.GetInstance()){
			return;
		}

		if (MenuStacking.GetInstance () && MenuStacking.GetInstance ().IsMenuOpen ()) {
			// While a menu is open the timer keeps restarting, so time spent in menus does not
			// count toward activation.
			ResetTimer();
		}
		
		// Release is handled before the allowed check, so letting go always cancels.
		if(InputManager.GetInstance().GetButtonUp("Telekinesis")){
			Cancel();

			if(DeferredTarget){
				DeferredTarget = null;
			}
		}

		if(!GetIsAllowed()){
			// Blocked input drops the target without calling its Cancel.
			CurrentTarget = null;
			powerActive = false;
			return;
		}

		if (DeferredTarget && InputManager.GetInstance().GetButton("Telekinesis")) {
			// Elapsed fraction times maxHealth; e.g. duration 1, started at 5.0, now 5.25: 1 -
			// (6.0 - 5.25) / 1 = 0.25 of the maximum.
			HealthBarSys.GetInstance().Health = (1f-(((_defTrg_startTime + deferredTelekinesisActivationDuration) - Time.time) / deferredTelekinesisActivationDuration)) * HealthBarSys.GetInstance().maxHealth;

			// Fires once, strictly after one full duration, then clears the deferred slot.
			if(Time.time > _defTrg_startTime + deferredTelekinesisActivationDuration){

				DeferredTarget.Interact (this);
				DeferredTarget = null;

				hudIconSpawner.GetInstance().Spawn(transform, hudIconSpawner.SpawnType.PowerTelekinesis);
				
				if(AudioMgr.GetInstance()){
					AudioMgr.GetInstance().PlaySound("telekDone");
				}
			}
		}

		if(InputManager.GetInstance().GetButtonDown("Telekinesis")){

			// Checked before DoManaCost, so an invalid target costs no mana.
			if(!IsPowerUsableToTarget())
				return;

			if(!DoManaCost()){
				return;
			}

			CurrentTarget = GetFromTargeting<Tel_Target_Base>();

			
			if(CurrentTarget) {

				Tel_Target_Levitate lvt = CurrentTarget as Tel_Target_Levitate;
				
				// Non-levitation targets are counted in the journal and wait for the hold;
				// levitation starts immediately.
				if(!lvt)
				{
					if(JournalMgr.GetInstance()){
						JournalMgr.GetInstance().stats.AddTelekinesisCount();
					}						
					DeferredTarget = CurrentTarget;
				}
				else{
					CurrentTarget.Interact (this);

					hudIconSpawner.GetInstance().Spawn(transform, hudIconSpawner.SpawnType.PowerTelekinesis);
				}

				DispatchPowerUseEvent();
			}

			// The sound plays even when no target component was found.
			if(AudioMgr.GetInstance()){
				AudioMgr.GetInstance().PlaySound("telekinesis");
			}
		}
		
		if(CurrentTarget){
			
			// powerDrain is per second; at 40, one second of holding costs 40 mana.
			PowerMgr.GetInstance().mana -= powerDrain * Time.deltaTime;
			
			powerActive = true;
			DispatchPowerUseEvent();
			
			// Running dry cancels through the target's Cancel; mana may end slightly below zero.
			if(PowerMgr.GetInstance().mana <= 0)
				Cancel();
		}
	}
}
