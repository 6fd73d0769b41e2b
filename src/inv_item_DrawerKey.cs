/*
 * Drawer key item with localized name and description and the cabinetkey.ico icon; using it defers
 * to GenericUse.
 */
using UnityEngine;

public class inv_item_DrawerKey : Inventory_Item {
	public override string GetName() {
		return LocalizationSys.GetWithKey("ID1130");
	}

	public override string GetIcon() {
		return "cabinetkey.ico";
	}
	
	public override string GetDescription() {
		return LocalizationSys.GetWithKey("ID2420");
	}
	
	public override void Use(GameObject ownerObj)
	{
		GenericUse(ownerObj);
	}
}
