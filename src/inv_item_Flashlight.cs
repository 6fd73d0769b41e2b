/*
 * Uncharged flashlight whose use only shows its description text as a message.
 */
using UnityEngine;

public class inv_item_Flashlight : Inventory_Item {
	public override string GetName() {
		return LocalizationSys.GetWithKey("ID1133");
	}

	public override string GetIcon() {
		return "flashlight.ico";
	}
	
	public override string GetDescription() {
		return LocalizationSys.GetWithKey("ID2404");
	}
	
	public override void Use(GameObject ownerObj)
	{
		ownerObj.GetComponent<Inventory>().ShowMessage(LocalizationSys.GetWithKey("ID2404"));
	}
	
	public override Inventory_Item CombineWith(Inventory_Item otherItem)
	{
		// Mirrors the battery's rule: combining with the exact battery type yields a new charged
		// flashlight, anything else null.
		if( otherItem.GetType() == typeof(inv_item_Battery))
			return new inv_item_ChargedFlashlight();
		else 
			return null;
	}
}
