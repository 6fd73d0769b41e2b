/*
 * Player power that launches a fireball on the Combustion button once at least two crosses are
 * turned, the power is allowed and the mana cost is paid. Each frame it first clears
 * CombustionAvailable and then sets it again only if both checks pass. It blinks once when the
 * turned-cross count first reaches two. The spawned FireballSys is aimed at the manual target if
 * there is one, otherwise along the last movement direction.
 */
using UnityEngine;

public class Combustion : Power_Base {
	
	public Transform fireballPrefab;


	int lastTurnedCrosses;
	
	public bool CombustionAvailable { get; private set; }
	void Update() {
		CombustionAvailable = false;
		if(PowerMgr.GetInstance()) {
			var total = PowerMgr.GetInstance().TurnedCrossesAmount();
			if(lastTurnedCrosses != total) {
				// Blinks only when the count crosses two going up: 1 to 3 blinks, 2 to 3 does not.
				if(lastTurnedCrosses < 2 && total >= 2) {
					AddPendingBlink(1);
				}
				lastTurnedCrosses = total;
			}
			
			// Without a PowerMgr the cross check is skipped, and only GetIsAllowed decides.
			if(total < 2) return;
		}
		
		if(!GetIsAllowed()) return;
		
		CombustionAvailable = true;
		if(InputManager.GetInstance().GetButtonDown("Combustion")) {
			if(!DoManaCost()) return;
			
			hudIconSpawner.GetInstance().Spawn(transform, hudIconSpawner.SpawnType.PowerCombustion);
			var fireball = Instantiate(fireballPrefab,
			                     this.transform.position + new Vector3(0, 0.2f, 0), this.transform.rotation);
			if(fireball) {
				
				bool noManualTarget = true;
				if(TargetingMgr.GetInstance().targetingIsManual) {
					var tar = TargetingMgr.GetInstance().GetCurrentTarget();
					if(tar) {
						var lookAt = tar.transform.position - transform.position;
						fireball.GetComponent<FireballSys>().movementVector = lookAt.normalized;
						noManualTarget = false;
					}
				}
				
				if(noManualTarget) {
					var movVector = GetComponent<Movement>().lastMovementDirection;
					// A zero vector normalizes to zero and would leave the fireball standing
					// still, so it falls back to (0,-1,0).
					if(movVector == Vector3.zero) {
						movVector = new Vector3(0, -1, 0);
					}
					fireball.GetComponent<FireballSys>().movementVector = movVector.normalized;
				}
			}
			
			powerActive = true;
			DispatchPowerUseEvent();
			
			if(AudioMgr.GetInstance()) {
				AudioMgr.GetInstance().PlaySound("combustion");
			}
			
			if(JournalMgr.GetInstance()) {
				JournalMgr.GetInstance().stats.AddCombustion();
			}
		}
	}
}
