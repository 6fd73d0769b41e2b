/*
 * Gives an NPC a vision check. Each Update, while the sibling Route is visible and the NPC is not
 * confused, it sets view_dir from route travel or toward the player, rotates the flashlight cone,
 * and runs DetectionChecks. CheckIsInRange tests a position against a close-proximity circle and a
 * vision cone, optionally confirmed by a 2D line-of-sight cast against the target's collider.
 * Detect primes the Confu_Trg_DelayedAlert, stuns the Route for detectGap seconds and mutes the
 * music, and the same gap acts as a detection cooldown. Static helpers arm a short suspicious
 * window or force detection on spotters within a radius.
 */
using U=UnityEngine;
using C=System.Collections;
using G=System.Collections.Generic;

[U.RequireComponent(typeof(Confu_Trg_DelayedAlert))]
public class SpotOnSight : U.MonoBehaviour {

	private U.GameObject playerObj;

	private Route _rt;
		
	public U.GameObject FlashlightCone;
	private Telekinesis telek;
	private MindControl mindcon;
	private Confusion confu;
	private Combustion combu;

	/// <summary>
	/// Inside this radius the cone angle is ignored.
	/// </summary>
	private float detectionProximity = 0.5f;

	/// <summary>
	/// Half-angle in degrees, so the cone spans 30 degrees on each side of view_dir.
	/// </summary>
	private float visionWidth = 30f;
	private float visionDistanceNight = 2f;
	private float visionDistanceDay = 4f;

	[LocalizationField]
	public string detectionLine;

	public bool lookAtPlayerWhenIdle = true;

	public bool IsAlertBasedMusicMute { get; set; }

	public U.Vector3 initialDirection = U.Vector3.right;

	private U.Vector3 view_dir = U.Vector3.right;

	[System.NonSerialized]
	public float lastDetect = -U.Mathf.Infinity;
	/// <summary>
	/// Seconds of cooldown after a detection, also used as the Route stun length.
	/// </summary>
	private float detectGap = 15f;

	[U.HideInInspector]
	public bool hasDetected;

	void Start(){
		if(!playerObj && Movement.GetInstance()) {
			playerObj = Movement.GetInstance().gameObject;
		}

		if(!playerObj) {
			U.Debug.LogWarning("Couldn't find appropriate object for playerObj");
			// Disabling stops Update, so no detection runs without a player object.
			enabled = false;
		}
		if(Movement.GetInstance()) {
			telek = Movement.GetInstance().GetComponent<Telekinesis>();
			mindcon = Movement.GetInstance().GetComponent<MindControl>();
			confu = Movement.GetInstance().GetComponent<Confusion>();
			combu = Movement.GetInstance().GetComponent<Combustion>();
			if(!telek || !mindcon || !confu || !combu) {
				U.Debug.LogWarning(this + " couldn't fetch power components references.");
				enabled = false;
			}
		}
		// After a load, lifts the music mute only if this spotter set it.
		SavingManager.GetInstance().OnLoaded += delegate() {
			if(IsAlertBasedMusicMute) { IsAlertBasedMusicMute = false; InGameMusicSys.GetInstance().isMuted = false; }
		};
		_rt = GetComponent<Route>();
		view_dir = initialDirection;
		oldP = transform.position;
		// Runs one Update so the view direction and cone are set before the first frame, unless
		// the checks above disabled the spotter.
		if(enabled) { Update(); }
	}

	private bool IsNight { get {
			return DaynightMgr.GetInstance() && DaynightMgr.GetInstance().currentState == DaynightMgr.DayState.Night;
	}}

	private float VisionDistance { get{
		if(IsNight) { return visionDistanceNight;}
		return visionDistanceDay;
	}}

	void OnDrawGizmos() {
		// Draws the proximity circle and three rays: both cone edges and the centre line.
		float d = U.Mathf.Atan2(view_dir.y, view_dir.x)*U.Mathf.Rad2Deg;
		if(!FlashlightCone) {
			return;
		}
		U.Gizmos.color = new U.Color(0.4f, 0f, 0f);
		U.Gizmos.DrawWireSphere(transform.position, detectionProximity);
		U.Gizmos.DrawRay(FlashlightCone.transform.position, U.Quaternion.Euler(0,0,d - visionWidth)*U.Vector3.right*VisionDistance);
		U.Gizmos.DrawRay(FlashlightCone.transform.position, U.Quaternion.Euler(0,0,d)*U.Vector3.right*VisionDistance);
		U.Gizmos.DrawRay(FlashlightCone.transform.position, U.Quaternion.Euler(0,0,d+visionWidth)*U.Vector3.right*VisionDistance);
	}


	void OnEnable() {
		if(FlashlightCone == null) {
			// A cone is created from the flashlight_Enemy resource only when none is assigned,
			// placed 2 units above the NPC at double scale.
			FlashlightCone = U.Object.Instantiate(U.Resources.Load("flashlight_Enemy")) as U.GameObject;
			FlashlightCone.transform.parent = transform;
			FlashlightCone.SetActive(true);
			FlashlightCone.transform.localPosition = new U.Vector3(0,2,0);
			FlashlightCone.transform.localScale = U.Vector3.one*2;
			FlashlightCone.transform.rotation = U.Quaternion.AngleAxis(U.Mathf.Atan2(view_dir.y, view_dir.x)*U.Mathf.Rad2Deg, U.Vector3.forward);
		}
	}

	void OnDisable() {
		if(FlashlightCone != null) {
			FlashlightCone.SetActive(false);
		}
	}

	private Confu_Trg_DelayedAlert _delAlert;
	private Confu_Trg_DelayedAlert DelayedAlertCmp { get {
		if(!_delAlert){
			_delAlert = GetComponent<Confu_Trg_DelayedAlert>();
		}
		return _delAlert;
	}}

	/// <summary>
	/// Does nothing while confused, or when the scene's AlertClearingSys already refers to this
	/// spotter's alert component.
	/// </summary>
	private void Detect() {
		if(DelayedAlert.IsConfused) { return; }
		AudioMgr.GetInstance().HaltSound("detect");
		AlertClearingSys acs = U.Object.FindObjectOfType<AlertClearingSys>();
		if(acs && DelayedAlertCmp && acs.alertSys == DelayedAlertCmp) { return; }
		lastDetect = U.Time.time;
		if(DelayedAlertCmp) {
			DelayedAlertCmp.PrimeAlert(GetComponent<DialogOverTime>(), detectionLine);
		} else {
			U.Debug.LogWarning(this + " couldn't trigger alert since Confu_Trg_DelayedAlert isn't attached to the game object.");
		}

		// Stops the NPC on its route for the cooldown length.
		if(_rt) { _rt.AddStun(detectGap); }
		InGameMusicSys.GetInstance().isMuted = true;
		IsAlertBasedMusicMute = true;

		if(!hasDetected)
		{
			hasDetected = true;
		}
	}

	private U.Renderer _flcRend;
	private U.Renderer FlashlightConeRenderer { get {
			if(FlashlightCone == null) { return null; }
			if(!_flcRend) {
				_flcRend = FlashlightCone.GetComponent<U.Renderer>();
			}
			return _flcRend;
	}}

	private U.Vector3 oldP;

	private NpcAnimationMgr aniMan;
	
	private void TranslateCone () {
		// The cone renderer follows the first route renderer, but the object is then left active
		// only at night, so by day the cone is hidden.
		if(_rt && !_rt.GetVisible()) { return; }
		if(FlashlightCone != null) {
			if(gameObject.activeInHierarchy && !FlashlightCone.activeInHierarchy) {
				FlashlightCone.SetActive(true);
			}
			FlashlightCone.transform.rotation = U.Quaternion.AngleAxis(U.Mathf.Atan2(view_dir.y, view_dir.x)*U.Mathf.Rad2Deg, U.Vector3.forward);
			if(_rt && _rt.rend.Length > 0) {
				FlashlightConeRenderer.enabled = _rt.rend[0].enabled;
			}
			FlashlightCone.SetActive(IsNight);
		}
	}

	public float DetectGap {get{
		return detectGap;
	}}

	public bool CheckIsInRange(U.Vector3 trgPos, U.Collider2D col = null) {
		U.Vector3 distV = trgPos - transform.position;
		
		// A disabled collider, which Route sets while hidden, means no detection.
		if(!GetComponent<U.Collider2D>().enabled) { return false; }

		// Within detectGap seconds of the last detection every check fails.
		if(U.Time.time < lastDetect + detectGap) { return false; }

		if(distV.magnitude > VisionDistance) { return false; }

		// Within proximity, when a collider is given, the spotter's own collider is briefly
		// disabled so the linecast cannot hit it. Detection needs the first hit to be the target.
		// If that fails, the cone test below still runs.
		if(distV.magnitude < detectionProximity) {
			if(col) {
				U.Collider2D our_col = GetComponent<U.Collider2D>();
				bool our_btemp = false;
				if(our_col) {
					our_btemp = our_col.enabled;
					our_col.enabled = false;
				}
				U.RaycastHit2D rh2b = U.Physics2D.Linecast(transform.position, trgPos);
				if(our_col) {
					our_col.enabled = our_btemp;
				}
				if(rh2b && rh2b.collider == col) {
					Detect();
					return true;
				}
			} else {
				Detect();
				return true;
			}
		}
		// The angle is measured from the cone's position, not the NPC's, and must be under
		// visionWidth.
		U.Vector3 refiV = trgPos - FlashlightCone.transform.position;

		if(U.Vector3.Angle(view_dir, refiV) < visionWidth) {
			if(col) {
				U.Collider2D our_col = GetComponent<U.Collider2D>();
				bool our_btemp = false;
				if(our_col) {
					our_btemp = our_col.enabled;
					our_col.enabled = false;
				}
				// The ray length is capped at VisionDistance, which is 2 at night and 4 by day.
				U.RaycastHit2D rh2 = U.Physics2D.Raycast(FlashlightCone.transform.position, refiV, VisionDistance);
				if(our_col) {
					our_col.enabled = our_btemp;
				}
				if(rh2 && rh2.collider == col) {
					Detect();
					return true;
				}
			} else {
				Detect();
				return true;
			}
		}
		
		return false;
	}

	private float _suspiciousTimeTo;
	/// <summary>
	/// Opens a 0.5 second window in which the player can be spotted in daylight.
	/// </summary>
	public void ArmSuspiciousAction() {
		_suspiciousTimeTo = U.Time.time + 0.5f;
	}

	public static void ArmAllSuspiciousActions() {
		SpotOnSight[] soss = U.Object.FindObjectsOfType<SpotOnSight>();
		for(int i = 0; i < soss.Length; i++) {
			soss[i].ArmSuspiciousAction();
		}
	}

	public static void CircularAlertingAll(float radius) {
		if(Movement.GetInstance())
			CircularAlertingAll(Movement.GetInstance().transform.position, radius);
		else
			U.Debug.Log("Couldn't find the player object so skipping CircAlert");
	}

	public static void CircularAlertingAll(U.Vector3 center, float radius) {
		SpotOnSight[] soss = U.Object.FindObjectsOfType<SpotOnSight>();
		for(int i = 0; i < soss.Length; i++) {
			soss[i].CircularAlert(center, radius);
		}
	}

	/// <summary>
	/// Hidden spotters ignore this; the distance must be strictly less than radius.
	/// </summary>
	public void CircularAlert (U.Vector3 center, float radius) {
		if(_rt && !_rt.GetVisible()) { return; }
		if((center - transform.position).magnitude < radius) {
			Detect();
		}
	}

	/// <summary>
	/// The player counts inside a suspicious window, at night, or while Telekinesis or Combustion
	/// is in use. The telekinesis target and each fireball count at any time. The first success
	/// returns true.
	/// </summary>
	public bool DetectionChecks() {
		if(U.Time.time < _suspiciousTimeTo && CheckIsInRange(playerObj.transform.position, playerObj.GetComponent<U.Collider2D>())) { return true; }
		if(IsNight && CheckIsInRange(playerObj.transform.position, playerObj.GetComponent<U.Collider2D>())) { return true; }
		if(telek.CurrentTarget && CheckIsInRange(telek.CurrentTarget.transform.position)) { return true; }
		if(telek.IsPowerUsed() && CheckIsInRange(playerObj.transform.position, playerObj.GetComponent<U.Collider2D>())) { return true; }
		if(combu.IsPowerUsed() && CheckIsInRange(playerObj.transform.position, playerObj.GetComponent<U.Collider2D>())) { return true; }
		
		G.List<FireballSys> fibs = FireballSys.GetFireballList();
		for(int i = 0; i < fibs.Count; i++) {
			if(CheckIsInRange(fibs[i].transform.position)) {
				return true;
			}
		}
		
		return false;
	}

	private Confu_Trg_DelayedAlert _delAl;
	private Confu_Trg_DelayedAlert DelayedAlert { get{
		if(!_delAl) {
			_delAl = GetComponent<Confu_Trg_DelayedAlert>();
		} return _delAl;
	}}

	void Update () {
		if(_rt && !_rt.GetVisible()) { return; }
		// While confused, the cone object is hidden and neither facing nor detection runs.
		if(DelayedAlert && FlashlightConeRenderer && DelayedAlert.IsConfused) { 
			FlashlightConeRenderer.gameObject.SetActive(false);
			return;
		}
		U.Vector3 travelVect = transform.position - oldP;
		// On a route, the NPC faces its current waypoint. During a pause it faces the one just
		// reached, with index 0 wrapping to the last, which gives a short vector so the idle rule
		// below applies.
		if(_rt && _rt.IsInRoute()) {
			int wpIndex = _rt.currentWaypoint;
			if(_rt.pauseEnd > U.Time.time) {
				if(wpIndex > 0) {
					wpIndex--;
				} else {
					wpIndex = _rt.waypointsContainer.waypoints.Count - 1;
				}
			}
			U.Vector3 wpPos = _rt.waypointsContainer.WaypointPosition(wpIndex);
			travelVect = wpPos - transform.position;
		}
		oldP = transform.position;

		bool confused = false;
		if(DelayedAlert && DelayedAlert.IsConfused) {
			confused = true;
		}
		// Movement of 0.01 units or less counts as idle.
		if(travelVect.magnitude > 0.01f) {
			view_dir = travelVect;
		} else if(!IsNight && lookAtPlayerWhenIdle && !confused) {
			view_dir = playerObj.transform.position - transform.position;
			if(!aniMan) {
				aniMan = GetComponent<NpcAnimationMgr>();
			}
			if(aniMan) {
				aniMan.facingDir = (U.Vector2)view_dir.normalized;
			}
		}
		// An active alert overrides the rules above and faces the player.
		if(DelayedAlertCmp && DelayedAlertCmp.alert) {
			view_dir = playerObj.transform.position - transform.position;
			if(!aniMan) {
				aniMan = GetComponent<NpcAnimationMgr>();
			}
			if(aniMan) {
				aniMan.facingDir = (U.Vector2)view_dir.normalized;
			}
		}
		// The cone and detection both use the view_dir settled above.
		TranslateCone();
		DetectionChecks();
	}

	
}
