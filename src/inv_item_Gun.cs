/*
 * Revolver item whose own use defers to GenericUse.
 */
using UnityEngine;

public class inv_item_Gun : Inventory_Item {
	public override string GetName() {
		return LocalizationSys.GetWithKey("ID1136");
	}

	public override string GetIcon() {
		return "revolver.ico";
	}
	
	public override string GetDescription() {
		return LocalizationSys.GetWithKey("ID2422");
	}
	
	public override void Use(GameObject ownerObj)
	{
		GenericUse(ownerObj);
	}
	
	public override Inventory_Item CombineWith(Inventory_Item otherItem)
	{
		// Mirrors the bullets' rule, so gun plus bullets yields a new loaded gun in either order;
		// other items return null.
		if(otherItem.GetType() == typeof(inv_item_Bullets))
			return new inv_item_LoadedGun();
		else
			return null;
	}
}
