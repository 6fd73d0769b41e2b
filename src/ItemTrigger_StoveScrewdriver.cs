/*
 * When triggered, rigs the stove component on this object once and shows a message, unless a menu
 * is open or the stove is already rigged.
 */
using UnityEngine;

public class ItemTrigger_StoveScrewdriver : MonoBehaviour {
	
	public void OnTrigger()
	{
		if (MenuStacking.GetInstance().IsMenuOpen(null))
			return;
		
		WorldInteraction_GeneStove stove = base.GetComponent<WorldInteraction_GeneStove>();
		if (stove.stoveRigged)
		{
			return;
		}
		if (Inventory.GetInstance())
		{
			Inventory.GetInstance().ShowMessage(LocalizationSys.GetWithKey("ID2407"));
		}
		stove.stoveRigged = true;
	}
}
