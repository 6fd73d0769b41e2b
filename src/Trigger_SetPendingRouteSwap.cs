using UnityEngine;

/// <summary>
/// Arms a route swap that is carried out once the target has finished its current route, like
/// Trigger_AssignRoute's onlyToIdle but kept until then.
/// </summary>
public class Trigger_SetPendingRouteSwap : MonoBehaviour {
	public Route target;
	public WaypointData waypoints;
	public bool pending;

	public void OnTrigger() {
		pending = true;
	}

	void Update() {
		if (pending && !target.IsInRoute()) {
			target.SetRoute(waypoints);
			pending = false;
		}
	}
}
