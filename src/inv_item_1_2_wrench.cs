/*
 * Inventory item with localized name and description and the wrench.ico icon; using it defers
 * entirely to GenericUse.
 */
using UnityEngine;

public class inv_item_1_2_wrench : Inventory_Item {
	public override string GetName() {
		return LocalizationSys.GetWithKey("ID1117");
	}

	public override string GetIcon() {
		return "wrench.ico";
	}
	
	public override string GetDescription()
	{
		return LocalizationSys.GetWithKey("ID0691");
	}
	
	public override void Use(GameObject ownerObj)
	{
		GenericUse(ownerObj);
	}
}
