/*
 * Each frame, sets the NPC's animation override to the jam animation while it is on the jamming
 * route, standing still and hearing the jam music, and clears it otherwise.
 */
using UnityEngine;

public class JamAnimationOverrideSys : MonoBehaviour {

	public WaypointData jammingRoute;
	public AudioClip jamMusicClip;

	[Header ("Must match the name of the animation")]
	public string jamName = "jam";

	NpcAnimationMgr _aniMan;
	NpcAnimationMgr CurrentAnimationMgr {
		get{ 
			if (!_aniMan) {
				_aniMan = this.GetComponent<NpcAnimationMgr> ();
			}
			return _aniMan;
		}
	
	}

	Route _rt;
	Route CurrentRoute {
		get {
			if (!_rt) {
				_rt = this.GetComponent<Route> ();
			}
			return _rt;
		}
	}

	bool Jamming(){
		if (this.CurrentRoute) {
			if (this.CurrentRoute.waypointsContainer == jammingRoute) {
				return true;
			}
		}
		return false;
	}

	Vector3 oldPos;
	/// <summary>
	/// Compares with the position saved at the previous call, then saves the current one; any
	/// nonzero movement counts as motion.
	/// </summary>
	bool InMotion(){
		Vector3 delta = this.transform.position - oldPos;
		oldPos = this.transform.position;
		return delta.magnitude > 0f;
	}

	bool IsMusicPlaying(){
		return InGameMusicSys.GetInstance ().CurrentAudioClip == jamMusicClip;
	}

	void Update () {
		if (this.CurrentAnimationMgr) {
			// Short-circuit order means InMotion, and so oldPos, updates only on frames where
			// Jamming is true.
			var shouldOverride = Jamming () && !InMotion () && IsMusicPlaying ();
			this.CurrentAnimationMgr.overrideAnimation = shouldOverride ? jamName : string.Empty;
		}
	}
}
