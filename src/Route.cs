/*
 * Moves its GameObject along the waypoints of a WaypointData and shows or hides it depending on
 * the floor and activation triggers. Each Update first runs SetVisib, which turns the renderers
 * and 2D collider on or off. Movement is then skipped while a world-freeze menu is open (unless
 * playWithWorldFreeze is set), while a fullscreen message is showing, or while the DialogOverTime
 * is speaking. Otherwise the object steps toward the current waypoint, either in a straight line
 * or through PlayerPathfinder corners. On arrival it arms dialog lines, handles a floor change and
 * an interaction, starts the waypoint's pause, and advances the index. AddStun and pauseEnd share
 * the same pause clock.
 */
using U = UnityEngine;
using C = System.Collections;
using G = System.Collections.Generic;

public class Route : U.MonoBehaviour {

	/// <summary>
	/// Corner points from the pathfinder. The reached front element is removed, so index 0 is the
	/// next corner to head for.
	/// </summary>
	private G.List<U.Vector3> pf_path;

	/// <summary>
	/// Target that pf_path was generated for. A new path is requested only when the target differs
	/// from this.
	/// </summary>
	private U.Vector3 pf_dest;

	/// <summary>
	/// A new path is generated only once Time.time exceeds this value; ResetPathFind sets it back
	/// to 0.
	/// </summary>
	private float canSet;

	private DialogOverTime _dot;

	/// <summary>
	/// Lazily caches the DialogOverTime. Unity's overloaded bool test re-fetches it if the cached
	/// component was destroyed.
	/// </summary>
	private DialogOverTime CurrentDOT {get {
		if(!_dot)
			_dot = GetComponent<DialogOverTime>();
		return _dot;
	}}

	public bool loopWaypoints = true;

	private bool _isVisible = true;

	public U.GameObject currentFloor;

	public WaypointData waypointsContainer;
	/// <summary>
	/// Index into waypointsContainer.waypoints. When it reaches Count without wrapping, IsInRoute
	/// returns false and the route has ended.
	/// </summary>
	public int currentWaypoint;

	public U.Renderer[] rend;

	public float triggerRadius = 0.1f;

	[System.NonSerialized]
	public float pauseEnd;

	public bool playWithWorldFreeze;

	public bool retainCameraTargetingWhenInvisible = false;

	public bool usePathfindingIfAvailable = false;

	public void SetRoute(WaypointData data){
		waypointsContainer = data;
		currentWaypoint = 0;
	}

	public void Reset(){
		currentWaypoint = 0;
	}

	/// <summary>
	/// Performs the same test as SetVisib without side effects. The object must be active, its
	/// floor active, and it must lie inside at least one active activation trigger.
	/// </summary>
	public bool GetVisible(){
		if(!this.gameObject.activeInHierarchy){ return false; }
		bool v = currentFloor.activeInHierarchy;
		if(v){
			v = false;
			for(int d=0;d<StaticRoomBinding.GetInstance().activeActivationTriggers.Count;d++){
				if(StaticRoomBinding.GetInstance().activeActivationTriggers[d].CheckInside(this.transform.position)){ v = true; break; }
			}
			// An empty trigger list counts as visible everywhere; the loop above ran zero times
			// and left v false.
			if(StaticRoomBinding.GetInstance().activeActivationTriggers.Count==0){ v = true; }
		}
		return v;
	}

	/// <summary>
	/// Returns the result cached by the last SetVisib call, with no trigger scan, so it can lag the
	/// real state by one frame.
	/// </summary>
	public bool GetVisible_light() {
		return _isVisible;
	}

	private void SetVisib(){
		bool v = currentFloor.activeInHierarchy;
		if(v){
			v = false;
			for(int d=0;d<StaticRoomBinding.GetInstance().activeActivationTriggers.Count;d++){
				if(StaticRoomBinding.GetInstance().activeActivationTriggers[d].CheckInside(this.transform.position)){ v = true; break; }
			}
			if(StaticRoomBinding.GetInstance().activeActivationTriggers.Count==0){ v = true; }
		}
		// A hidden object also has its Collider2D disabled, which keeps it out of physics queries
		// as well as out of view.
		if(v){
			for(int i=0;i<rend.Length;i++){ 
				if(rend[i] != null) rend[i].enabled = true; 
			}
			U.Collider2D c = GetComponent<U.Collider2D>();
			if(c) c.enabled = true;
			_isVisible = true;
		}
		else {
			for(int i=0;i<rend.Length;i++){ if(rend[i] != null) rend[i].enabled = false; }
			U.Collider2D c = GetComponent<U.Collider2D>();
			if(c) c.enabled = false;
			_isVisible = false;
		}
	}

	void Start(){
		// An empty rend array is filled with every child SpriteRenderer, including inactive ones.
		if(rend.Length == 0) {
			rend = GetComponentsInChildren<U.SpriteRenderer>(true);
		}
	}

	public bool IsInRoute(){
		if(!waypointsContainer){ return false; }
		if(currentWaypoint>=waypointsContainer.waypoints.Count){ return false; }
		
		return true;
	}

	/// <summary>
	/// Can only lengthen a pause, never shorten it. Example: with pauseEnd 10, Time.time 5 and dur
	/// 3, newEnd is 8, so pauseEnd stays 10.
	/// </summary>
	public void AddStun(float dur){
		float newEnd = U.Time.time + dur;
		if(newEnd > pauseEnd) { pauseEnd = newEnd; }
	}

	/// <summary>
	/// Sums the distance to the current waypoint and each segment after it, leaving off the last
	/// offset waypoints. Example: with 4 waypoints, current 1 and offset 1, the loop covers only
	/// 1→2. If current &gt;= Count - offset, the result is 0.
	/// </summary>
	public float GetDistanceLeftOnRoute(int offset = 0){
		float d = 0;
		if(waypointsContainer == null) { return d; }

		if(currentWaypoint < waypointsContainer.waypoints.Count - offset){
			d += (transform.position - waypointsContainer.WaypointPosition(currentWaypoint)).magnitude;
		}

		for(int i=currentWaypoint;i<waypointsContainer.waypoints.Count-offset-1;i++){
			d += (waypointsContainer.WaypointPosition(i) - waypointsContainer.WaypointPosition(i+1)).magnitude;
		}

		return d;
	}

	private void ResetPathFind(){
		canSet = 0;
	}

	/// <summary>
	/// Returns the point to steer toward: the next path corner, or targetPos itself when there is
	/// no path or no corners remain.
	/// </summary>
	private U.Vector3 GetPathfindVector(U.Vector3 targetPos, float arrivalRadius, PlayerPathfinder.CustomCost cCost = null){

		if(targetPos != pf_dest && U.Time.time > canSet){
			pf_path = PlayerPathfinder.GetInstance().EasyGenPath(transform.position, targetPos, cCost);
			pf_dest = targetPos;
		}

		if(pf_path == null || pf_path.Count == 0) return targetPos;

		float d = (transform.position - pf_path[0]).magnitude;
		// The caller passes triggerRadius as the arrival radius.
		if(d <= arrivalRadius) {
			pf_path.RemoveAt(0);
		}

		if(pf_path.Count == 0) return targetPos;

		return pf_path[0];
	}

	void Update(){

		SetVisib();

		if (MenuStacking.GetInstance() && MenuStacking.GetInstance().IsMenuOpen(MenuStacking.mask_WorldFreeze) && !playWithWorldFreeze)
			return;
		if (MessageMgr.GetInstance() && MessageMgr.GetInstance().msgHostFullscreen.gameObject.activeSelf)
			return;
		if (CurrentDOT != null && CurrentDOT.IsSpeaking())
			return;
		
		// Movement requires a valid index and an elapsed pause.
		if(waypointsContainer && currentWaypoint >= 0 && currentWaypoint < waypointsContainer.waypoints.Count && U.Time.time > pauseEnd){
			
			U.Vector3 pos = waypointsContainer.WaypointPosition(currentWaypoint) - transform.position;
			bool translated = true;
			// Pathfinding is used only while the object is visible. The translated flag stops the
			// straight-line move below from also running in the same frame.
			if (usePathfindingIfAvailable && GetVisible()) {
			
				translated = false;
				U.Vector3 moveVec = GetPathfindVector(waypointsContainer.WaypointPosition(currentWaypoint), triggerRadius) - transform.position;
				// speedToNext is multiplied by deltaTime, so it is in units per second.
				transform.Translate(moveVec.normalized * waypointsContainer.waypoints[currentWaypoint].speedToNext * U.Time.deltaTime);
			}

			if (translated)
				transform.Translate(pos.normalized * waypointsContainer.waypoints[currentWaypoint].speedToNext * U.Time.deltaTime);

			// The arrival test uses the straight-line offset computed before this frame's move,
			// even when the object followed path corners.
			if(pos.magnitude < triggerRadius){

				if(waypointsContainer.waypoints[currentWaypoint].lines.Length>0){
					GetComponent<DialogOverTime>().Arm(waypointsContainer.waypoints[currentWaypoint].lines, false);
				}

				if(waypointsContainer.waypoints[currentWaypoint].interactObject){
					U.Transform floorTransform;
					Trigger_ChangeFloor trgChngFloor = waypointsContainer.waypoints[currentWaypoint].interactObject.GetComponent<Trigger_ChangeFloor>();
					if(trgChngFloor){
						// The target floor is found by name among StaticRoomBinding's children,
						// and the position is replaced by the trigger's mapped position.
						floorTransform = StaticRoomBinding.GetInstance().transform.Find(trgChngFloor.targetFloor);
						currentFloor = floorTransform.gameObject;
						transform.position = trgChngFloor.GetTargetPosition(transform.position);
					}

					WorldInteraction_Base wrldIntrxn = waypointsContainer.waypoints[currentWaypoint].interactObject.GetComponent<WorldInteraction_Base>();
					if(wrldIntrxn) {
						wrldIntrxn.Interact(gameObject);
						// The interaction can leave no route container, and the lines below index
						// into it.
						if(!waypointsContainer) { return; }
					}
				}

				pauseEnd = U.Time.time + waypointsContainer.waypoints[currentWaypoint].pausePeriod;
				currentWaypoint++;
				// Wrapping needs both loopWaypoints and the container's loop flag. Otherwise the
				// index stays at Count and the route stops.
				if(loopWaypoints && currentWaypoint>=waypointsContainer.waypoints.Count && waypointsContainer.loop) { currentWaypoint = 0; }
			}

		}
	}
	
}
