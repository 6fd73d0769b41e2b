/*
 * Fires spawnableobject from this position on a timer while allowShooting is set and
 * terrenceHealth is above zero, copying terrenceHealth to the shared HealthBarSys each frame. A
 * shot happens only while the player's Telekinesis has a target, or at any time once health drops
 * to 50 or below. Spawned movers are aimed at target, at the telekinesis target, or at the player.
 * Open menus push the timer back, and a save load resets the timer and revives zero health.
 */
using UnityEngine;

public class SpawnBullets : MonoBehaviour {
	
	public GameObject spawnableobject;
	public GameObject target;
	
	private float nextTimer;
	public float terrenceHealth = 100f;
	
	private float timer = 2;
	private int spawns;
	public GameObject extraMessagetarget;
	private Object sys;


	public bool allowShooting;

	void Start () {
		nextTimer = Time.time + 1;
		HealthBarSys.GetInstance().maxHealth = 100;
		HealthBarSys.GetInstance().SetVisible(true);
		// After a load, the next shot is delayed by one second from the load time.
		if(SavingManager.GetInstance()) SavingManager.GetInstance().OnLoaded += delegate() {
			nextTimer = Time.time + 1;
		};

		if(SavingManager.GetInstance()) SavingManager.GetInstance().OnLoaded += SetHealth;
	}

	void SetHealth(){
		if(gameObject.activeInHierarchy){
			HealthBarSys.GetInstance().SetVisible(true);
			// A reload at zero health restores 100, so shooting can resume.
			if(terrenceHealth == 0){
				terrenceHealth = 100;
			}
			HealthBarSys.GetInstance().maxHealth = 100;
		}
	}
	
	void Update () {
		if(!allowShooting){return;}
		if(MenuStacking.GetInstance()){

			if(MenuStacking.GetInstance().IsMenuOpen(null)) { 
				// Pushing the deadline forward by each frame's time keeps menu time from counting
				// toward the wait.
				nextTimer += Time.deltaTime;
				return;
			}
		}

		HealthBarSys.GetInstance().Health = terrenceHealth;
		if(terrenceHealth > 0) {
			if(Time.time > nextTimer && (Movement.GetInstance().GetComponent<Telekinesis>().CurrentTarget != null || terrenceHealth <= 50)) {

				// Above 50 health, a target that exists but is inactive or disabled does not
				// trigger a shot.
				if(Movement.GetInstance().GetComponent<Telekinesis>().CurrentTarget && !Movement.GetInstance().GetComponent<Telekinesis>().CurrentTarget.isActiveAndEnabled && terrenceHealth>50) { return; }

				HealthBarSys.GetInstance().SetVisible(true);
				Debug.Log("Firing a bullet with health: "+terrenceHealth);
				GameObject o = Instantiate (spawnableobject, this.transform.position, Quaternion.identity);
				TriggerHandler.FireTrigger(extraMessagetarget.gameObject, "OnTrigger", true, true);
				if(GetComponent<AudioSource>()){GetComponent<AudioSource>().Play();}
				if(o.GetComponent<TimedDestroy>()){
					o.GetComponent<TimedDestroy>().enabled = true;
				}
				if((sys = o.GetComponent<ObjectWaypointMovementSys>()) != null){
					(sys as ObjectWaypointMovementSys).target = target.transform;
					(sys as ObjectWaypointMovementSys).ripple = Mathf.Sin(Time.time);
				} else if((sys = o.GetComponent<ObjectMovementSys>()) != null) {
					if(Movement.GetInstance().GetComponent<Telekinesis>().CurrentTarget && Movement.GetInstance().GetComponent<Telekinesis>().CurrentTarget.isActiveAndEnabled) {
						(sys as ObjectMovementSys).target = Movement.GetInstance().GetComponent<Telekinesis>().CurrentTarget.transform;
					} else {
						(sys as ObjectMovementSys).target = Movement.GetInstance().transform;
					}
				}
				
				// The post-increment sees 11 on every 12th shot, which then waits
				// timer*4*health/100 instead of timer. Example: at 50 health that is 2*4*0.5 = 4
				// seconds, versus the usual 2.
				if(spawns++ > 10) {spawns = 0;nextTimer = Time.time + timer*(4*(terrenceHealth/100));} else {nextTimer = timer + Time.time;}
			}
		}
	}

	void OnDisable(){
		if(HealthBarSys.GetInstance()){
			HealthBarSys.GetInstance().SetVisible(false);
		}
	}

	public void RemoveHealth(float amount) {
		// At the default 25, four calls from 100 reach 0, which stops shooting.
		terrenceHealth -= amount;
	}

}
