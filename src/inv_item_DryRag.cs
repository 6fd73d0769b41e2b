/*
 * Dry rag item whose use shows its own description text as an inventory message.
 */
using UnityEngine;

public class inv_item_DryRag : Inventory_Item {
	public override string GetName() {
		return LocalizationSys.GetWithKey("ID1131");
	}

	public override string GetIcon() {
		return "rag.ico";
	}
	
	public override string GetDescription() {
		return LocalizationSys.GetWithKey("ID0721");
	}
	
	public override void Use(GameObject ownerObj)
	{
		ownerObj.GetComponent<Inventory>().ShowMessage(LocalizationSys.GetWithKey("ID0721"));
	}
	
	public override Inventory_Item CombineWith(Inventory_Item otherItem)
	{
		// Paint thinner turns it into a new wet rag; any other item returns null, meaning no
		// combination.
		if(otherItem.GetType() == typeof(inv_item_PaintThinner))
			return new inv_item_WetRag();
		else
			return null;
	}
}
