/*
 * Important papers item with localized name and description and the letter_page01.ico icon; using
 * it defers to GenericUse.
 */
using UnityEngine;

public class inv_item_ImportantPapers : Inventory_Item {
	public override string GetName() {
		return LocalizationSys.GetWithKey("ID1137");
	}

	public override string GetIcon() {
		return "letter_page01.ico";
	}
	
	public override string GetDescription() {
		return LocalizationSys.GetWithKey("ID0717");
	}
	
	public override void Use(GameObject ownerObj)
	{
		GenericUse(ownerObj);
	}
}
