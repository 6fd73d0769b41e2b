/*
 * When triggered while the inventory holds rat poison, the first use marks the bread poisoned,
 * shows a message, fires justPoisonedTriggerObj and plays the success sound. Later uses show
 * another message and play the invalid sound. Without poison, only the invalid sound plays.
 */
using UnityEngine;

public class ItemTrigger_BreadPoisoning : MonoBehaviour {
	public bool isPoisoned;
	public GameObject justPoisonedTriggerObj;
	
	public void OnTrigger()
	{
		if (Inventory.GetInstance().HasItem(typeof(inv_item_Ratpoison)))
		{
			if (!isPoisoned)
			{
				isPoisoned = true;
				
				if (Inventory.GetInstance())
				{
					Inventory.GetInstance().ShowMessage(LocalizationSys.GetWithKey("ID0624"));
				}
				
				if (justPoisonedTriggerObj) {
					justPoisonedTriggerObj.FireTrigger();
				}
				
				if (AudioMgr.GetInstance())
				{
					AudioMgr.GetInstance().PlaySound("item_use_correct");
				}
				
			} else
			{
				if (Inventory.GetInstance())
				{
					Inventory.GetInstance().ShowMessage(LocalizationSys.GetWithKey("ID2368"));
				}
				
				if (AudioMgr.GetInstance())
				{
					AudioMgr.GetInstance().PlaySound("invalid_action");
				}
			}
		}
		
		else
		{
			if (AudioMgr.GetInstance())
			{
				AudioMgr.GetInstance().PlaySound("invalid_action");
			}
		}
	}
}
