/*
 * Dagger item with localized name and description and the sacridagger.ico icon; using it defers to
 * GenericUse.
 */
using UnityEngine;

public class inv_item_Dagger : Inventory_Item {
	public override string GetName() {
		return LocalizationSys.GetWithKey("ID1129");
	}

	public override string GetIcon() {
		return "sacridagger.ico";
	}
	
	public override string GetDescription() {
		return LocalizationSys.GetWithKey("ID0709");
	}
	
	public override void Use(GameObject ownerObj) {
		GenericUse(ownerObj);
	}
}
