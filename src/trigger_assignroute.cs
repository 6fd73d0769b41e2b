/*
 * On trigger, gives the route a new waypoint set, optionally starting it at the nearest waypoint
 * and deactivating this object afterwards.
 */
using UnityEngine;

public class Trigger_AssignRoute : MonoBehaviour {
	
	public Route target = null;
	public WaypointData waypoints = null;
	public bool onlyToIdle = false;
	public bool setToTheClosestPoint = false;

	public bool allowResetting = false;

	public bool onlyOneUse = true;

	public void OnTrigger()
	{
		// Skipped entirely while the route is already moving when only idle routes may be
		// reassigned.
		if (onlyToIdle && target.IsInRoute())	{
			return;
		}

		// Same waypoints mean no change and no one-use deactivation unless resetting is allowed.
		if (target.waypointsContainer != waypoints || allowResetting) {

		  target.SetRoute(waypoints);

		  if (setToTheClosestPoint) {
			 float closest = float.PositiveInfinity;
			 int closestIdx = 0;

			 for (int i = 0; i < waypoints.waypoints.Count; i++) {
				 float mag = (target.transform.position - waypoints.waypoints[i].position).magnitude;
				 // Strict comparison keeps the earlier index on ties.
				 if (mag < closest) {
					 closest = mag;
					 closestIdx = i;
				 }

			 }

			 target.currentWaypoint = closestIdx;
		  }


		  if (onlyOneUse)	{
			 gameObject.SetActive(false);
		  }
		}
	}
}
