using UnityEngine;

/// <summary>
/// Places the item accepted by this object's ItemUseArea once. When triggered with that item in the
/// inventory, it removes the item, shows a message and fires triggerOnPlace.
/// </summary>
public class ItemTrigger_PlaceItem : MonoBehaviour
{
	public bool hasPlaced;

	public GameObject triggerOnPlace;

	public void OnTrigger()
	{
		string allowedItem = base.GetComponent<ItemUseArea>().allowedItem;
		if (Inventory.GetInstance() && !this.hasPlaced)
		{
			if (Inventory.GetInstance().HasItem(allowedItem))
			{
					this.hasPlaced = true;
					Inventory.GetInstance().RemoveItem(allowedItem);
					Inventory.GetInstance().ShowMessage(LocalizationSys.GetWithKey("ID2406"));
					if (this.triggerOnPlace)
					{
						this.triggerOnPlace.FireTrigger();
					}
			}
		}
	}
}
