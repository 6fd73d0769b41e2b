/*
 * Bullets item whose use defers to GenericUse.
 */
using UnityEngine;

public class inv_item_Bullets : Inventory_Item {
	public override string GetName() {
		return LocalizationSys.GetWithKey("ID1122");
	}

	public override string GetIcon() {
		return "shells.ico";
	}
	
	public override string GetDescription() {
		return LocalizationSys.GetWithKey("ID1034");
	}
	
	public override void Use(GameObject ownerObj)
	{
		GenericUse(ownerObj);
	}
	
	public override Inventory_Item CombineWith(Inventory_Item otherItem)
	{
		// Combining with the gun returns a new loaded gun; the gun has the matching rule, so
		// either order of combination works.
		if(otherItem.GetType() == typeof(inv_item_Gun))
			return new inv_item_LoadedGun();
		else
			return null;
	}
}
