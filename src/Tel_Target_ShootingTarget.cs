/*
 * On a hit, fires OnTrigger at once. After 0.1 s it hides itself, activates nextTarget and hides
 * any dummy.
 */
using UnityEngine;

public class Tel_Target_ShootingTarget : Tel_Target_Base {
	public GameObject nextTarget;
	public GameObject nextTargetDummy;

	public override void Interact(Telekinesis master) {
		Invoke ("ActivateNext", 0.1F);
		TriggerHandler.FireTrigger (gameObject, "OnTrigger", true, true);
	}

	void ActivateNext() {
		gameObject.SetActive(false);
		nextTarget.SetActive (true);
		if (nextTargetDummy) {
			nextTargetDummy.SetActive(false);
		}
	}
}
