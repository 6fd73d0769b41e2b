using UnityEngine;

/// <summary>
/// Removes an item type in the inventory - this is used in maintenance to remove the hacking titles in the bag.
/// </summary>
public class Trigger_RemoveAllItemsOfType : MonoBehaviour {
	[ItemTypeField]
	public string itemType;

	public void OnTrigger() {
		if (!Inventory.GetInstance()) return;

		// Iterates backwards so removing an item does not shift the items still to be checked.
		for (int i=Inventory.GetInstance().inventory.Count-1; i>=0; --i) {
			// Compares the item's runtime type name with itemType.
			if (Inventory.GetInstance().inventory[i].GetType().ToString().Equals(itemType)) {
				Inventory.GetInstance().RemoveItemNow(i);
			}
		}
	}
}
