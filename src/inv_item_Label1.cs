/*
 * First label item with icon label_1.ico; its description key is shared with the second label, and
 * use defers to GenericUse.
 */
using UnityEngine;

public class inv_item_Label1 : Inventory_Item {
	public override string GetName() {
		return LocalizationSys.GetWithKey("ID1138");
	}

	public override string GetIcon() {
		return "label_1.ico";
	}
	
	public override string GetDescription() {
		return LocalizationSys.GetWithKey("ID2423");
	}
	
	public override void Use(GameObject ownerObj)
	{
		GenericUse(ownerObj);
	}
}
