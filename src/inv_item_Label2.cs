/*
 * Second label item with icon label_2.ico; its description key is shared with the first label, and
 * use defers to GenericUse.
 */
using UnityEngine;

public class inv_item_Label2 : Inventory_Item {
	public override string GetName() {
		return LocalizationSys.GetWithKey("ID1139");
	}

	public override string GetIcon() {
		return "label_2.ico";
	}
	
	public override string GetDescription() {
		return LocalizationSys.GetWithKey("ID2423");
	}
	
	public override void Use(GameObject ownerObj)
	{
		GenericUse(ownerObj);
	}
}
