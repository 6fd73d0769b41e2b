/*
 * Map item whose use opens the map screen and switches it to the "Blueprint" floor.
 */
using UnityEngine;

public class inv_item_Chambermap : Inventory_Item {
	public override string GetName() {
		return LocalizationSys.GetWithKey("ID1126");
	}

	public override string GetIcon() {
		return "blueprint.ico";
	}
	
	public override string GetDescription() {
		return LocalizationSys.GetWithKey("ID0702");
	}
	
	public override void Use(GameObject ownerObj)
	{
		// Without a MapMgr in the scene, using the item does nothing at all.
		if (MapMgr.GetInstance())
		{
			MapMgr.GetInstance().OpenMap();
			MapMgr.GetInstance().OpenFloor("Blueprint");
		}
	}
}
