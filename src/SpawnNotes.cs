/*
 * Spawns spawnableobject at this position every timer seconds, with a longer gap after each burst,
 * and aims movers at target. Spawned objects are recorded so that disabling the component destroys
 * any that still exist.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpawnNotes : MonoBehaviour {
	
	public GameObject spawnableobject;
	public GameObject target;
	
	public float nextTimer, timer = 0.5f;
	
	public int spawns;
	private Object sys;
	private List<GameObject> spawnList = new List<GameObject>();

	
	void Start () {
		
	}
	

	/// <summary>
	/// Reuses slots whose objects were already destroyed, because Unity's null test is true for
	/// them, so the list does not grow without bound.
	/// </summary>
	private void RegisterNewGO(GameObject go) {
		for(int i=0;i<spawnList.Count;i++) { if(!spawnList[i]) { spawnList[i] = go; return; }  }
		spawnList.Add(go);
	}

	private void RemoveAllGO() {
		for(int i=0;i<spawnList.Count;i++) { if(spawnList[i]) { Destroy(spawnList[i]); }}
		spawnList.Clear();
	}

	void OnDisable() {
		RemoveAllGO();
	}

	void Update () {
	
		
		// nextTimer starts at 0, so the first note spawns on the first Update.
		if(Time.time > nextTimer) {
			GameObject o = Instantiate (spawnableobject, this.transform.position, Quaternion.identity);
			RegisterNewGO(o);
			if(GetComponent<AudioSource>()){GetComponent<AudioSource>().Play();}
			if(o.GetComponent<TimedDestroy>()){
				o.GetComponent<TimedDestroy>().enabled = true;
			}
			if((sys = o.GetComponent<ObjectWaypointMovementSys>()) != null){
				(sys as ObjectWaypointMovementSys).target = target.transform;
				(sys as ObjectWaypointMovementSys).ripple = Mathf.Sin(Time.time);
			} else if((sys = o.GetComponent<ObjectMovementSys>()) != null) {
				(sys as ObjectMovementSys).target = target.transform;
			}
			
			// Every 12th spawn is followed by timer*4, which is 2 seconds at the default 0.5,
			// before spawning continues.
			if(spawns++ > 10) {spawns = 0;nextTimer = Time.time + timer*4;} else {nextTimer = timer + Time.time;}
		}
	}
}
