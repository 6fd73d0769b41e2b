/*
 * Fuse item with localized name and description and the fuse.ico icon; using it defers to
 * GenericUse.
 */
using UnityEngine;

public class inv_item_Fuse : Inventory_Item {
	public override string GetName() {
		return LocalizationSys.GetWithKey("ID1134");
	}

	public override string GetIcon() {
		return "fuse.ico";
	}
	
	public override string GetDescription() {
		return LocalizationSys.GetWithKey("ID0730");
	}
	
	public override void Use(GameObject ownerObj)
	{
		GenericUse(ownerObj);
	}
}
