/*
 * Car key item with localized name and description and the carkey.ico icon; using it defers to
 * GenericUse.
 */
using UnityEngine;

public class inv_item_CarKey : Inventory_Item {
	public override string GetName() {
		return LocalizationSys.GetWithKey("ID2462");
	}

	public override string GetIcon() {
		return "carkey.ico";
	}
	
	public override string GetDescription() {
		return LocalizationSys.GetWithKey("ID2463");
	}
	
	public override void Use(GameObject ownerObj)
	{
		GenericUse(ownerObj);
	}
}
