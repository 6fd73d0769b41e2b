/*
 * Fires this object's OnTrigger on telekinesis, but only while it is active in the hierarchy.
 */
using UnityEngine;

public class Tel_Target_FireTrigger : Tel_Target_Base {
	public override void Interact(Telekinesis m) {
		if (!gameObject.activeInHierarchy) { return; }
		TriggerHandler.FireTrigger(gameObject, "OnTrigger", true, true);
	}
}
