/*
 * A mind-control target whose Interact sends its Route along wpd.
 */
using UnityEngine;

public class MindCon_Trg_Charles_Final : MindCon_Trg_Base {

	public WaypointData wpd;

	public override void Interact (MindControl m){
		
		// Needs a Route on this object; without one this line throws.
		GetComponent<Route>().SetRoute(wpd);
		
		Debug.Log("charl mc");
	}
}
