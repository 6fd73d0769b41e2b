/*
 * Battery item whose use shows its own description text as an inventory message.
 */
using UnityEngine;

public class inv_item_Battery : Inventory_Item {
	public override string GetName() {
		return LocalizationSys.GetWithKey("ID1118");
	}

	public override string GetIcon() {
		return "batteries.ico";
	}
	
	public override void Use(GameObject ownerObj)
	{
		ownerObj.GetComponent<Inventory>().ShowMessage(LocalizationSys.GetWithKey("ID0750"));
	}
	
	public override string GetDescription()
	{
		return LocalizationSys.GetWithKey("ID0750");
	}
	
	public override Inventory_Item CombineWith(Inventory_Item otherItem)
	{
		// Only the exact flashlight type combines, producing a new charged flashlight; any other
		// item returns null, meaning no combination.
		if(otherItem.GetType() == typeof(inv_item_Flashlight))
			return new inv_item_ChargedFlashlight();
		else
			return null;
	}
}
