/*
 * Charged flashlight item made from flashlight plus battery; use toggles the owner's
 * Flashlight_Controller.
 */
using UnityEngine;

public class inv_item_ChargedFlashlight : Inventory_Item {
	/// <summary>
	/// Per-instance flag, so each charged flashlight created by combining shows the hint message
	/// again on its first use.
	/// </summary>
	private bool hasShownMsg = false;
	public override string GetName() {
		return LocalizationSys.GetWithKey("ID1128");
	}

	public override string GetIcon() {
		return "flashlight.ico";
	}
	
	public override string GetDescription() {
		return LocalizationSys.GetWithKey("ID0738");
	}
	
	public override void Use(GameObject ownerObj)
	{
		// When the use has been taken by something else, the light is not toggled and no message
		// is shown.
		if (GetUseTriggersOtherThings())
			return;
		
		if (hasShownMsg == false)
		{
			ownerObj.GetComponent<Inventory>().ShowMessage(LocalizationSys.GetWithKey("ID2367"));
			hasShownMsg = true;
		}
		
		ownerObj.GetComponent<Flashlight_Controller>().ToggleLight();
	}
}
