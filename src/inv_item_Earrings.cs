/*
 * Earrings item with localized name and description and the earings.ico icon; using it defers to
 * GenericUse.
 */
using UnityEngine;

public class inv_item_Earrings : Inventory_Item {
	public override string GetName() {
		return LocalizationSys.GetWithKey("ID1132");
	}

	public override string GetIcon() {
		return "earings.ico";
	}
	
	public override string GetDescription() {
		return LocalizationSys.GetWithKey("ID0757");
	}
	
	public override void Use(GameObject ownerObj) {
		GenericUse(ownerObj);
	}
}
