/*
 * Red bowl item, the result of gluing the broken bowl; it shares bowl4.ico and the coloured bowls'
 * description key.
 */
using UnityEngine;

public class inv_item_Bloodbowl_red : Inventory_Item {
	public override string GetName() {
		return LocalizationSys.GetWithKey("ID2336");
	}

	public override string GetIcon() {
		return "bowl4.ico";
	}
	
	public override string GetDescription() {
		return LocalizationSys.GetWithKey("ID0707");
	}
	
	public override void Use(GameObject ownerObj) {
		GenericUse(ownerObj);
	}
}
