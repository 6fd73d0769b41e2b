/*
 * Purple bowl item with icon bowl3.ico; its description key is shared with the other coloured
 * bowls, and use defers to GenericUse.
 */
using UnityEngine;

public class inv_item_Bloodbowl_purple : Inventory_Item {
	public override string GetName() {
		return LocalizationSys.GetWithKey("ID2335");
	}

	public override string GetIcon() {
		return "bowl3.ico";
	}
	
	public override string GetDescription() {
		return LocalizationSys.GetWithKey("ID0707");
	}
	
	public override void Use(GameObject ownerObj) {
		GenericUse(ownerObj);
	}
}
