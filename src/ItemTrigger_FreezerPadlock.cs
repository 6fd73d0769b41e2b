/*
 * When triggered, it checks whether victim stands inside freezerArea. If so, it removes the
 * padlock, shows the localized line, shows the closed door and hides the open one. It also fires
 * the success triggers, plays the success sound and changes the targeting item's description.
 * Otherwise it only plays the failure sound.
 */
using UnityEngine;

public class ItemTrigger_FreezerPadlock : MonoBehaviour
{
	public Transform victim;

	public ItemUseArea freezerArea;

	public GameObject doorObject;

	public GameObject openDoorObject;

	public GameObject onSuccessTriggers;

	[LocalizationField]
	public string line;
	
	// Des Targeting Item settings
	public TargetingItem dst_targetingItem;
	[LocalizationField] public string dst_descriptionChangeTo;


	public void OnTrigger()
	{
		if (this.freezerArea.CheckInside(this.victim.position))
		{
			if (Inventory.GetInstance())
			{
				Inventory.GetInstance().RemoveItem("inv_item_Padlock");
				Inventory.GetInstance().ShowMessage(LocalizationSys.GetWithKey(this.line));
			}
			if (this.doorObject)
			{
				this.doorObject.SetActive(true);
			}
			if (this.openDoorObject)
			{
				this.openDoorObject.SetActive(false);
			}
			if (this.onSuccessTriggers)
			{
				this.onSuccessTriggers.FireTrigger();
			}
			this.freezerArea.Sound_Success();
			
			if (dst_targetingItem)
			{
				dst_targetingItem.targetDescription = dst_descriptionChangeTo;
			}
		}
		else
		{
			this.freezerArea.Sound_Failure();
		}
	}
}
