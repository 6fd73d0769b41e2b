/*
 * A mind-control target that, when interacted with, sends its own Route along one of two waypoint
 * sets chosen by height. Interact acts only while this object is inside requiredArea and
 * requiredPlacement reports an item placed.
 */
using UnityEngine;

public class MindCon_Trg_Charles : MindCon_Trg_Base {

	public ItemUseArea requiredArea;
	public ItemTrigger_PlaceItem requiredPlacement;
	
	public string nextLevel = "Setup017";
	
	public string nancyKillVid;
	public GameObject victim;
	
	public GameObject corpseObject;
	
	public WaypointData targetRoute;
	
	public WaypointData targetRouteUpper;
	
	public float routeUpperLimit;
	
	public void CutsceneEnd(){
		
		SetupManager.GetInstance().ActivateSetup(nextLevel);
	}
	
	void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.green;
        // Editor-only green line at routeUpperLimit, showing the height where Interact switches
        // routes.
        Gizmos.DrawLine(new Vector3(-1000f, routeUpperLimit, 0f), new Vector3(1000f, routeUpperLimit, 0f));
    }
	
	public override void Interact (MindControl m){
		
		if(requiredArea.CheckInside(transform.position) && requiredPlacement.hasPlaced){
				
			Route rt = GetComponent<Route>();
				
			if(rt){
				// Below routeUpperLimit picks targetRoute, and at or above it picks
				// targetRouteUpper; e.g. with a limit of 2, a y of 1.5 gives targetRoute and a y
				// of 2 gives targetRouteUpper.
				rt.SetRoute(transform.position.y < routeUpperLimit?targetRoute:targetRouteUpper);
			}
		}
	}
}
