/*
 * Broken bowl item that uses bowl4.ico, the same icon as the red bowl, and defers use to
 * GenericUse.
 */
using UnityEngine;

public class inv_item_Bloodbowl_broken : Inventory_Item {
	public override string GetName() {
		return LocalizationSys.GetWithKey("ID1120");
	}

	public override string GetIcon() {
		return "bowl4.ico";
	}
	
	public override string GetDescription() {
		return LocalizationSys.GetWithKey("ID0710");
	}
	
	public override void Use(GameObject ownerObj) {
		GenericUse(ownerObj);
	}
	
	public override Inventory_Item CombineWith(Inventory_Item otherItem)
	{
		// Superglue repairs it into a new red bowl; every other item returns null.
		if(otherItem.GetType() == typeof(inv_item_Superglue))
			return new inv_item_Bloodbowl_red();
		else
			return null;
	}
}
