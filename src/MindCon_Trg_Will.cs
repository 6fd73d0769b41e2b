/*
 * A mind-control target that, while inside area, switches its Route to wpd once. It then stops
 * reporting a weak mind, so MindControl cannot select it again.
 */
using UnityEngine;

public class MindCon_Trg_Will : MindCon_Trg_Base {
	
	public ItemUseArea area;
	public WaypointData wpd;

	public bool weakminded = true;
	
	public override bool GetWeakMind(){
		
		return weakminded;
	}
	
	public override void Interact (MindControl m){
		
		if(area.CheckInside(transform.position)){
		
			Route rt = GetComponent<Route>();

			// When the Route already follows wpd, weakminded stays unchanged.
			if(rt.waypointsContainer != wpd){
			
				rt.SetRoute(wpd);
				
				weakminded = false;
			}
		}
	}
}
