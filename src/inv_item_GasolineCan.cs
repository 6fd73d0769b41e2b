/*
 * Gasoline can item with localized name and description and the gasoline_can.ico icon; using it
 * defers to GenericUse.
 */
using UnityEngine;

public class inv_item_GasolineCan : Inventory_Item {
	public override string GetName() {
		return LocalizationSys.GetWithKey("ID1135");
	}

	public override string GetIcon() {
		return "gasoline_can.ico";
	}
	
	public override string GetDescription() {
		return LocalizationSys.GetWithKey("ID2421");
	}
	
	public override void Use(GameObject ownerObj)
	{
		GenericUse(ownerObj);
	}
}
