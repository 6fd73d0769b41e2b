/*
 * When triggered, adds itemToGive to the inventory and optionally deactivates its own object
 * afterwards.
 */
using UnityEngine;

public class ItemTrigger_RetrieveItem : MonoBehaviour
{
	public bool deactivate;

	public string itemToGive = string.Empty;

	public void OnTrigger()
	{
		if (Inventory.GetInstance())
		{
			Inventory.GetInstance().AddItem(this.itemToGive, true);
		}
		if (this.deactivate)
		{
			base.gameObject.SetActive(false);
		}
	}
}
