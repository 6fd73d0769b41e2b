/*
 * Drives a boss NPC through a looping state machine. After a one-second warm-up it follows its
 * Route while spraying clouds, then chases the player for as many strikes as the stage value from
 * the chandelier objects, then walks back to the first waypoint and repeats. Update computes a
 * step through GetPathfindVector, and FixedUpdate applies it through the proxy fields. stunEnd
 * freezes the body between phases. Once DieTarget becomes active it heads there, hands off to
 * EndObject and disables itself.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using Random = UnityEngine.Random;

public class CharlesAI : MonoBehaviour {
	private GameObject lucius;
	public GameObject DieTarget;
	public GameObject EndObject;
	public MainStates mystate;
	public float speed = 2f;
	private Route r;
	private bool removeClouds = false;
	private AnimationSystem system;
	public Transform splashPref;
	public List<GameObject> cloudList = new List<GameObject>();
	private float stunEnd = -1f;
	public GameObject[] Chandeliers;

	public int stage = 0; //used to determine how many cleanings happen based on chandeliers that were hit

	public List<GameObject> disableOnDeath = new List<GameObject>();

	/// <summary>
	/// Only the count is read: it is compared with stage, and the list is cleared when a chase
	/// round ends.
	/// </summary>
	public List<Vector3> hitList = new List<Vector3>();
	
	public enum MainStates {
		None,
		ExtinquishRoom,
		MoveToDieSpot,
		DoLuciusHits,
		ReturnToStart
	}
	/// <summary>
	/// This overwrites any current stun rather than extending it, so a 5 s stun followed by
	/// AddStun(1) ends after 1 s.
	/// </summary>
	public void AddStun(float dur) {
		stunEnd = Time.time + dur;
	}


	// Use this for initialization
	void Start () {
		lucius = GameObject.FindGameObjectWithTag("Player");
		r = GetComponent<Route>();
		system = GetComponentInChildren<AnimationSystem>();
	}
	void OnDisable() {
		// This also runs when MoveToDie deactivates this object, so the listed objects go inactive
		// with it.
		foreach (GameObject g in disableOnDeath) {
			g.SetActive(false);
		}
	}
	void Reset() {
		
	}
	void SpawnSplash(Vector3 dir) {
		int splashCount = 5;
		system.Play(system.GetByKey("staticRight") );
		cloudList.RemoveAll(o => o == null);
		// i takes -5, -3, -1, 1 and 3, giving five clouds whose angles of i/5 turns land on points
		// 72 degrees apart.
		for (int i = -splashCount; i < splashCount; i+=2) {
			SpawnSingleSplash(i, splashCount, this.transform.position + new Vector3(0.4f, 0.25f, 0f), 0.1f, Vector3.zero, 0f);
		}
		if (AudioMgr.GetInstance()) {
			AudioMgr.GetInstance().PlaySound("extinguisher", false);
		}
	}

	public void SpawnSingleSplash(int index, int splashCount, Vector3 pos, float scalemultiplier, Vector3 targetpos, float deathtimer) {
		Transform cloud = Instantiate(splashPref, pos, Quaternion.identity);
		cloud.GetComponent<CloudArea>().scalemultiplier = scalemultiplier;
		// Vector3.zero marks "no explicit target", so a real target at the world origin also gets
		// placed on the ring.
		if (targetpos == Vector3.zero) {
			cloud.GetComponent<CloudArea>().targetPos = this.transform.position;
			float evenout = ((index * 1.0f) / splashCount);
			float radians = evenout * Mathf.PI * 2f;
			// Sine gives x and cosine gives y, so index 0 points straight up with offset (0, 0.5).
			float x = Mathf.Sin(radians) * 0.5f;
			float y = Mathf.Cos(radians) * 0.5f;
			if (deathtimer > 0f) {
				cloud.GetComponent<CloudArea>().deathtimer = deathtimer;
			}
			cloud.GetComponent<CloudArea>().targetPos += new Vector3(x,y,0f);
		} else {
			cloud.GetComponent<CloudArea>().targetPos = targetpos;
		}
		cloudList.Add(cloud.gameObject);
	}
	void RemoveClouds() {
		for (int i = 0; i < cloudList.Count; i++) {
			if (cloudList[i]) {
				if ((cloudList[i].transform.position - this.transform.position).magnitude < 1f) {
					// Clouds within one unit have their target pushed directly away by
					// Time.deltaTime units per frame.
					cloudList[i].GetComponent<CloudArea>().targetPos += (cloudList[i].transform.position - this.transform.position).normalized * Time.deltaTime;
				}
			} else {
				// The i-- keeps the loop from skipping the element that shifts into the removed
				// slot.
				cloudList.RemoveAt(i--);
			}
		}
	}
	/// <summary>
	/// A strike takes two seconds: the left swing plays at 0 s, the left side is checked at 1 s as
	/// the right swing starts, and the right side is checked at 2 s; callers stun for 3 s to cover
	/// this.
	/// </summary>
	void HitLucius() {
		AudioMgr.GetInstance().HaltSoundAll();
		Invoke ("CheckHit", 1f);
		Invoke ("HitLuciusRight", 1f);
		GetComponent<NpcAnimationMgr>().PlayOverrideOnce("hitLeft");
		Debug.Log ("Hitting Lucius");
	}
	void HitLuciusRight() {
		Invoke ("CheckHitRight", 1f);
		GetComponent<NpcAnimationMgr>().PlayOverrideOnce("hitRight");
		Debug.Log ("Hitting Lucius");
	}
	void CheckHit() {
		if ((lucius.transform.position - this.transform.position).magnitude < .5f) {
			if (lucius.transform.position.x < this.transform.position.x) {
				if (GameOverMgr.GetInstance()) {
					GameOverMgr.GetInstance().gameOverTriggered = true;
				}
				Movement.GetInstance().GetComponent<avatarAnimationMgr>().overrideAnimation = "death";
				Movement.GetInstance().GetComponent<avatarAnimationMgr>().overrideAnimation = "death";
				Debug.Log ("Killed Lucius");
			}
		}
		PlaySfx ();
	}

	void MoveToDie () {
		//head off to the die spot.
		
		if (!r.IsInRoute()) {
			Vector3 path = GetPathfindVector(DieTarget.transform.position, speed * Time.deltaTime);
			Vector3 proxy = path - this.transform.position;
			MoveDirectionByProxy(proxy, speed);
		}
		if ((DieTarget.transform.position - this.transform.position).magnitude < .5f) {
			stunEnd = Time.time + 30f;
			removeClouds = true;
			EndObject.SetActive(true);
			gameObject.SetActive(false);
			TriggerHandler.FireTrigger(EndObject, "OnTrigger", true, true);
		}
	}
	void CheckHitRight() {
		if ((lucius.transform.position - this.transform.position).magnitude < .5f) {
			if (lucius.transform.position.x > this.transform.position.x) {
				if (GameOverMgr.GetInstance()) {
					GameOverMgr.GetInstance().gameOverTriggered = true;
				}
				Movement.GetInstance().GetComponent<avatarAnimationMgr>().overrideAnimation = "death";
				Debug.Log ("Killed Lucius");
			}
		} else {
			Debug.Log ("Missed Lucius");
		}
		// This ends the strike: it clears the animation override, stops pushing clouds and lets
		// the Route resume at once.
		GetComponent<NpcAnimationMgr>().ClearOverride();
		removeClouds = false;
		r.pauseEnd = 0f;
		PlaySfx ();
	}
	void PlaySfx() {
		AudioMgr.GetInstance().PlaySound("charleshit");
	}

	void ResetRoute() {
		r.Reset();
	}
	void Init() {
		mystate = MainStates.ExtinquishRoom;
		//clean all rooms by hopping between them
		initTime = 0f;
		r.enabled = true;
	}
	void ExtinquishRoom() {
		if ((lucius.transform.position - this.transform.position).magnitude < .5f) {
			stunEnd = Time.time + 3f;
			HitLucius();
			removeClouds = true;
			r.pauseEnd = stunEnd;
			Debug.Log ("HittingLucius while extinquishing");
		}
		// While the Route is paused, a splash spawns and a 2 s stun follows, so Update skips this
		// state and splashes come about every two seconds.
		if (r.pauseEnd > Time.time) {
			stunEnd = Time.time + 2f;
			SpawnSplash(this.transform.position);
			Debug.Log ("Spawn Clouds");
		}
		if (r.IsInRoute() == false) {
			mystate = MainStates.DoLuciusHits; //move to hitting lucius
			Debug.Log ("Try to hit Lucius Once");


		}
	}
	void HitLuciusOnce() {
		GetComponent<Rigidbody2D>().isKinematic = false;
		Vector3 path = GetPathfindVector(lucius.transform.position, speed * Time.deltaTime);
		Vector3 proxy = path - this.transform.position;
		MoveDirectionByProxy(proxy, speed);

		if ((lucius.transform.position - this.transform.position).magnitude < .5f) {
			Debug.Log ("Hitting Lucius Once");
			stunEnd = Time.time + 3f;
			HitLucius();
			removeClouds = true;
			mystate = MainStates.ReturnToStart;
		}
	}

	//Move on to hitting Lucius on a room by room basis 
	void CheckForStateChange() {

		// Later checks overwrite earlier ones, so stage equals the highest active index plus one
		// (indices 0 and 2 active gives 3). With none active, stage keeps its last value.
		if (Chandeliers[0].activeSelf == true) {
			stage = 1;
		}
		if (Chandeliers[1].activeSelf == true) {
			stage = 2;
		}
		if (Chandeliers[2].activeSelf == true) {
			stage = 3;
		}
		if (Chandeliers[3].activeSelf == true) {
			stage = 4;
		}
		//if they're all broken, go to the die spot
		if (DieTarget.activeInHierarchy == true) {
			// This runs every unstunned frame and overrides whatever state is current.
			stage = 4;
			mystate = MainStates.MoveToDieSpot;
			
		}

	}
	void DoLuciusHits() {
		// Chase speed scales with stage, so stage 2 moves at 3 units per second. At stage 0 the
		// round ends on the first frame.
		if (hitList.Count < stage) {
			GetComponent<Rigidbody2D>().isKinematic = false;
			Vector3 path = GetPathfindVector(lucius.transform.position, speed * Time.deltaTime * stage);
			Vector3 proxy = path - this.transform.position;
			MoveDirectionByProxy(proxy, speed * stage);
			
			if ((lucius.transform.position - this.transform.position).magnitude < .5f) {
				Debug.Log ("Hitting Lucius Twice");
				stunEnd = Time.time + 3f;
				HitLucius();
				removeClouds = true;
				hitList.Add(this.transform.position);
			}
		} else if (hitList.Count >= stage) {
		
			hitList.Clear();
			mystate = MainStates.ReturnToStart;
		}

	}
	void ReturnToStartLogic() {
		Vector3 position = r.waypointsContainer.WaypointPosition(0);
		Vector3 path = GetPathfindVector(position, speed * Time.deltaTime);
		Vector3 proxy = path - this.transform.position;
		MoveDirectionByProxy(proxy, speed);
		// Arrival uses a loose radius equal to speed, which is 1.5 units.
		if ((transform.position - position).magnitude < speed) {
			r.Reset();
			r.pauseEnd = stunEnd;
			mystate = MainStates.ExtinquishRoom; //done, back at start
		}
	}

	Vector3 pf_dest;
	List<Vector3> pf_path;

	float canSet = 0f;
	Vector3 GetPathfindVector(Vector3 targetPos, float speed) {
		// The path is rebuilt at most once per second, and only for a new target, so a moving
		// player can be chased along a path up to a second stale.
		if ((targetPos != this.pf_dest) && (Time.time > this.canSet))
		{	// Always need a fresh pf_path...
			this.canSet = Time.time + 1f; // Limit to one update a second.
			this.pf_path = PlayerPathfinder.GetInstance().EasyGenPath(this.transform.position, targetPos);
			this.pf_dest = targetPos;
		}

		// Returning the current position gives a zero direction, so Charles stands still.
		if ((this.pf_path == null) || (this.pf_path.Count == 0)) {
			return this.transform.position;
		}
		
		// Otherwise, return the first node in our path...
		if ( (this.transform.position - this.pf_path[0]).magnitude <= speed+0.1f)
		{	// If we've reached the node, just remove it and see what the next node is...
			// A node counts as reached within one frame's step plus 0.1, which is 0.13 units at
			// speed 1.5 with 0.02 s frames.
			this.pf_path.RemoveAt(0);
		}

		if (this.pf_path.Count == 0)
		{
			return targetPos;
		}

		return this.pf_path[0];
	}


	private Vector3 _proxyMoveDirection = Vector3.zero;
	private float _proxyMaxStep = 0f;

	/// <summary>
	/// This method is used to let the player Controlled character know how it should behave in fixedUpdate this frame. It's necessary since physics is affected by the update logic of this object, so by doing this we're allowing the update logic calculations to play out in the fixedupdate of this object in the intended way.
	/// </summary>
	/// <param name="dir">Direction vector that will nudge the object this frame.</param>
	/// <param name="maxStep">Maximum legal step size, in units per second, that this object will move.</param>
	private void MoveDirectionByProxy(Vector3 dir, float maxStep) {
		this._proxyMoveDirection = dir;
		this._proxyMaxStep = maxStep;
	}

	void FixedUpdate() {
		// The step is capped at the remaining distance: at maxStep 1.5 and 0.02 s it moves 0.03
		// units, or 0.01 if the target is 0.01 away.
		Vector3 perFixedFrameNudge = (this._proxyMoveDirection.normalized * Mathf.Min(this._proxyMaxStep * Time.fixedDeltaTime, this._proxyMoveDirection.magnitude));
		this.GetComponent<Rigidbody2D>().MovePosition(transform.position + perFixedFrameNudge);
	}

	// Update is called once per frame
	float initTime = 0f;
	static System.Predicate<GameObject> gd;
	void Update () {
		// Zeroing first means any early return below leaves FixedUpdate with no movement.
		this.MoveDirectionByProxy(Vector3.zero, 0f);
		if (mystate == MainStates.None) {
			initTime += Time.deltaTime;
			r.enabled = false;
			if (initTime > 1f) {
				Init();
			}
			return;
		}
		if (MenuStacking.GetInstance().IsMenuOpen(MenuStacking.mask_WorldFreeze)) {
			return;
		}
		
		if (MessageMgr.GetInstance().msgHostFullscreen.gameObject.activeSelf) {
			return;
		}
		if (removeClouds) {
			RemoveClouds();
		}
		// This overrides the inspector value every frame and copies it to each waypoint so the
		// Route moves at the same pace.
		speed = 1.5f;
		foreach (WaypointData.Waypoint w in r.waypointsContainer.waypoints) {
			w.speedToNext = speed;
		}
		if (Time.time < stunEnd) {
			GetComponent<Rigidbody2D>().isKinematic = true;
			GetComponent<Rigidbody2D>().velocity = Vector2.zero;
			return;
		}
		CheckForStateChange();
		switch (mystate) {
			case (MainStates.ExtinquishRoom): {
				ExtinquishRoom();
				break;
			}

			case (MainStates.DoLuciusHits): {
				DoLuciusHits();
				break;
			}

			case (MainStates.MoveToDieSpot): {
				MoveToDie();
				break;
			}
			case (MainStates.ReturnToStart): {
				ReturnToStartLogic();
				break;
			}
		}
		
	}
}
