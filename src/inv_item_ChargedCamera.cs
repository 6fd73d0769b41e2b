/*
 * Charged camera item made by combining the camera with film; it shares camera.ico with the plain
 * camera.
 */
using UnityEngine;

public class inv_item_ChargedCamera : Inventory_Item {
	public override string GetName() {
		return LocalizationSys.GetWithKey("ID1127");
	}

	public override string GetIcon() {
		return "camera.ico";
	}
	
	public override string GetDescription() {
		return LocalizationSys.GetWithKey("ID0700");
	}
	
	public override void Use(GameObject ownerObj)
	{
		// GenericUse runs first; the picture count and camera sound then follow on every use, each
		// only if its manager exists.
		GenericUse(ownerObj);
	
		if (JournalMgr.GetInstance())
			JournalMgr.GetInstance().stats.TakePicture();

        if (AudioMgr.GetInstance())
            AudioMgr.GetInstance().PlaySound("camera");
	}
}
