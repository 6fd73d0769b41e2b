/*
 * On trigger, activates the next setup only when the inventory holds both the padlock and charged
 * flashlight.
 */
using UnityEngine;

public class Trigger_EndLevel001 : MonoBehaviour {
	public string nextLevel = "Setup002";
	
	public void OnTrigger ()
	{
		if (Inventory.GetInstance().HasItem(typeof(inv_item_Padlock)) &&Inventory.GetInstance().HasItem(typeof(inv_item_ChargedFlashlight)))  {
		  SetupManager.GetInstance().ActivateSetup(nextLevel);
		}
	}
}
