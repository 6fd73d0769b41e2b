/*
 * Shows the started overlay and fires OnTrigger on triggerObj, which falls back to this GameObject
 * when unset.
 */
using UnityEngine;

public class Tel_Target_Car: Tel_Target_Base {
	public GameObject vehicleStartedOverlayObj;
	public GameObject triggerObj;
	
	public override void Interact(Telekinesis m) {
		vehicleStartedOverlayObj.SetActive (true);
		if (!triggerObj) {
			triggerObj = gameObject;
		}
		TriggerHandler.FireTrigger (triggerObj, "OnTrigger", true, true);
	}
}
