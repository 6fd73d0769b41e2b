/*
 * Blue bowl item with icon bowl1.ico; its description key is shared with the green, purple and red
 * bowls, and use defers to GenericUse.
 */
using UnityEngine;

public class inv_item_Bloodbowl_blue : Inventory_Item {
	public override string GetName() {
		return LocalizationSys.GetWithKey("ID2334");
	}

	public override string GetIcon() {
		return "bowl1.ico";
	}
	
	public override string GetDescription() {
		return LocalizationSys.GetWithKey("ID0707");
	}
	
	public override void Use(GameObject ownerObj) {
		GenericUse(ownerObj);
	}
}
