/*
 * On telekinesis, while target is active, deactivates itself, shows torchReadyObj and fires
 * OnTrigger on triggerObj if one is set.
 */
using UnityEngine;

public class Tel_Target_Chandelier : Tel_Target_Base {
	public ItemUseArea killingZone;
	public GameObject target;
	public string chandelierDropVid;

	public GameObject torchReadyObj;
	public GameObject chandelierToDisable;

	public GameObject triggerObj;

	/// <summary>
	/// Also hides target, after which Interact does nothing.
	/// </summary>
	public void CutsceneEnd() {
		target.SetActive(false);
		torchReadyObj.SetActive(true);
		this.gameObject.SetActive(false);
	}

	public override void Interact(Telekinesis m) {
		if (!target.activeSelf) { return; }
		gameObject.SetActive (false);
		torchReadyObj.SetActive (true);
		if (triggerObj) {
			TriggerHandler.FireTrigger (triggerObj, "OnTrigger", true, true);
		}
	}
}
