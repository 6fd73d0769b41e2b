/*
 * Camera item that needs film before it can take pictures; its own use only defers to GenericUse.
 */
using UnityEngine;

public class inv_item_Camera : Inventory_Item {
	public override string GetName() {
		return LocalizationSys.GetWithKey("ID1123");
	}

	public override string GetIcon() {
		return "camera.ico";
	}
	
	public override string GetDescription() {
		return LocalizationSys.GetWithKey("ID0699");
	}
	
	public override void Use(GameObject ownerObj)
	{
		GenericUse(ownerObj);
	}
	
	public override Inventory_Item CombineWith(Inventory_Item otherItem)
	{
		// Photofilm turns it into a new charged camera; any other item returns null, meaning no
		// combination.
		if(otherItem.GetType() == typeof(inv_item_Photofilm))
			return new inv_item_ChargedCamera();
		else
			return null;
	}
}
