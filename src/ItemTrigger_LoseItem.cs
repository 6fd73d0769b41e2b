/*
 * When triggered, removes itemToLose from the inventory and, unless setToDeactivated is cleared,
 * deactivates its own object.
 */
using UnityEngine;

public class ItemTrigger_LoseItem : MonoBehaviour
{

	public string itemToLose = string.Empty;

	public bool setToDeactivated = true;

	public void OnTrigger()
	{
		if (Inventory.GetInstance())
		{
			Inventory.GetInstance().RemoveItem(this.itemToLose);
		}
		if (this.setToDeactivated)
		{
			base.gameObject.SetActive(false);
		}
	}
}
