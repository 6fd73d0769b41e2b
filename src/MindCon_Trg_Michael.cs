/*
 * A mind-control target that switches its Route to wpd. It is weak-minded only while
 * requireDeactivated is inactive, willRef is outside willClearArea, and the current route is
 * requiredWpd.
 */
using UnityEngine;

public class MindCon_Trg_Michael : MindCon_Trg_Base {
	
	public GameObject requireDeactivated;
	
	public WaypointData wpd;

	public WaypointData requiredWpd;

	public Transform willRef;
	public ItemUseArea willClearArea;
	
	public override bool GetWeakMind(){
		
		if(requireDeactivated && requireDeactivated.activeSelf)
			return false;
		
		if (willRef && willClearArea && willClearArea.CheckInside (willRef.position)) {
			return false;
		}

		// Needs a Route on this object; a different active waypoint set makes the mind not weak.
		if (GetComponent<Route> ().waypointsContainer != requiredWpd) {
			return false;
		}

		return true;
	}
	
	public override void Interact (MindControl m){
		
		GetComponent<Route>().SetRoute(wpd);
	}
}
