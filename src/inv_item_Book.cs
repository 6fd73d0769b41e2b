/*
 * Book item with localized name and description and the book.ico icon; using it defers entirely to
 * GenericUse.
 */
using UnityEngine;

public class inv_item_Book : Inventory_Item {
	public override string GetName() {
		return LocalizationSys.GetWithKey("ID1121");
	}

	public override string GetIcon() {
		return "book.ico";
	}
	
	public override string GetDescription() {
		return LocalizationSys.GetWithKey("ID2417");
	}
	
	public override void Use(GameObject ownerObj)
	{
		GenericUse(ownerObj);
	}
}
