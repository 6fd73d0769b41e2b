/*
 * Projectile spawned by Combustion that moves along movementVector, is drawn only inside an active
 * room trigger, and expires after life seconds. Each frame it circle-casts one frame's travel
 * ahead. The first hit that is neither a Combustion holder nor an abortive object calls Interact
 * on any Combustion_Trg_Base there, plays a sound and destroys the fireball a second later. Live
 * fireballs stay in a static list from Start to OnDestroy, and save loads destroy them.
 */
using UnityEngine;
using System.Collections.Generic;

public class FireballSys : MonoBehaviour {
	
	private static List<FireballSys> _fbList = new List<FireballSys>(); //fireballs
	private static void RegisterNewFireball(FireballSys fbs) {
		_fbList.Add(fbs);
	}
	private static void UnregisterFireball(FireballSys fbs) {
		for(int i = 0; i < _fbList.Count; i++) {
			if(fbs == _fbList[i]) {
				_fbList.RemoveAt(i);
				return;
			}
		}
	}
	public static List<FireballSys> GetFireballList() {
		return _fbList;
	}
	public static FireballSys[] GetFireballListArray() {
		return _fbList.ToArray();
	}


	private float spawnTime;
	private ActivationTrigger[] actTrigs;

	public Vector3 movementVector {
		get;
		set;
	}


	public float speed = 6;
	public float life = 2;

	public float radius = .3f;

	void Start() {
		actTrigs = StaticRoomBinding.GetInstance().rooms;
		spawnTime = Time.time;
		
		RegisterNewFireball(this);
		if(SavingManager.GetInstance()) {
			SavingManager.GetInstance().OnLoaded += Kill;
		}
	}
	
	public void Kill() {
		if(!this) return;
		
		if(gameObject) Destroy(gameObject);
		
		if(SavingManager.GetInstance()) {
			SavingManager.GetInstance().OnLoaded -= Kill;
		}
	}
	
	public void KillReally() {
		if(!this) return;
		
		if(gameObject) Destroy(gameObject);
		
		if(SavingManager.GetInstance()) {
			SavingManager.GetInstance().OnLoaded -= Kill;
		}
	}
	
	void OnDestroy() {
		UnregisterFireball(this);
	}

	/// <summary>
	/// A collider whose name contains PriestNote2 is passed through when its last movement has a
	/// positive dot with the fireball's direction, e.g. both moving right. Opposite or
	/// perpendicular motion counts as a hit.
	/// </summary>
	bool CheckIfAbortiveObject(RaycastHit2D hit) {
		if(hit.collider.name.Contains("PriestNote2")) {
			var waypointMovement = hit.collider.GetComponent<ObjectWaypointMovementSys>();
			if(waypointMovement) {
				var dot = Vector3.Dot(movementVector.normalized, waypointMovement.LastVector.normalized);
				if(dot > 0) return true;
			}
		}

		return false;
	}

	bool done = false;
	void Update() {
		if(done) return;
		
		//renderering will be enabled when fireball is inside a room

		bool rendering = false;
		for(int i = 0; i < actTrigs.Length; i++) {
			if(!actTrigs[i].gameObject.activeInHierarchy) continue;

			if(actTrigs[i].CheckInside(transform.position)) {
				rendering = true;
				break;
			}
		}
		GetComponent<Renderer>().enabled = rendering;
		
		if(Time.time >= spawnTime + life) {
			KillReally();
			return;
		}
		
		transform.Translate(movementVector.normalized * speed * Time.deltaTime);
		
		// The cast starts 0.2 below the current position and covers exactly this frame's travel
		// distance.
		var hit = Physics2D.CircleCast(transform.position - new Vector3(0, .2f, 0), radius,
		                               movementVector,
		                               speed * Time.deltaTime);
		if(hit) {
			
			if(hit.collider.GetComponent<Combustion>()) {
				return;
			}

			if(CheckIfAbortiveObject(hit)) {
				return;
			}

			// Set before the reactions, so Update skips the fireball from now on while the
			// one-second Kill delay runs.
			done = true;

			var trg = hit.collider.GetComponent<Combustion_Trg_Base>();
			if(trg) {
				trg.Interact(FindObjectOfType<Combustion>());
			}

			if(AudioMgr.GetInstance()) {
				AudioMgr.GetInstance().PlaySound("fireballhit");
			}
			
			var aniSys = GetComponent<AnimationSystem>();
			aniSys.Play(aniSys.GetByKey("flying"), 0);
			Invoke("Kill", 1.0f);
		}
	}
}
