/*
 * Cassette item with localized name and description and the cassette.ico icon; using it defers to
 * GenericUse.
 */
using UnityEngine;

public class inv_item_Casette : Inventory_Item {
	public override string GetName() {
		return LocalizationSys.GetWithKey("ID1125");
	}

	public override string GetIcon() {
		return "cassette.ico";
	}
	
	public override string GetDescription() {
		return LocalizationSys.GetWithKey("ID2419");
	}
	
	public override void Use(GameObject ownerObj)
	{
		GenericUse(ownerObj);
	}
}
