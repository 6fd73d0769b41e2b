/*
 * When moved by telekinesis, switches off the light cone and turns on any assigned darkness and
 * activation objects. It then fires its own OnTrigger and deactivates itself.
 */
using UnityEngine;

public class Tel_Target_BreakLight : Tel_Target_Base {
	public GameObject cone;
	public GameObject darknessTexture;
	public GameObject activateObject;

	public GameObject secondActivateObject;

	public override void Interact(Telekinesis master) {
		// cone must be assigned, while the other three objects are optional.
		cone.SetActive (false);
		if (darknessTexture) {
			darknessTexture.SetActive(true);

		}

		if (activateObject) {

activateObject.SetActive(true);
		}

		if (secondActivateObject) {
			secondActivateObject.SetActive(true);
		}

		TriggerHandler.FireTrigger (gameObject, "OnTrigger", true, true);
		this.gameObject.SetActive (false);
	}
	public override void Cancel() {
	}

}
