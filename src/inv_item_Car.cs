/*
 * Toy car item with localized name and description and the toy_car.ico icon; using it defers to
 * GenericUse.
 */
using UnityEngine;

public class inv_item_Car : Inventory_Item {
	public override string GetName() {
		return LocalizationSys.GetWithKey("ID1124");
	}

	public override string GetIcon() {
		return "toy_car.ico";
	}
	
	public override string GetDescription() {
		return LocalizationSys.GetWithKey("ID2418");
	}
	
	public override void Use(GameObject ownerObj)
	{
		GenericUse(ownerObj);
	}
}
