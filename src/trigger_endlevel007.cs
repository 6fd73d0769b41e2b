/*
 * On trigger, activates the next setup only once both place-item triggers report their items
 * placed.
 */
using UnityEngine;

public class Trigger_EndLevel007 : MonoBehaviour {
	
	public ItemTrigger_PlaceItem placeItem1;
	public ItemTrigger_PlaceItem placeItem2;

	public string nextLevel = "Setup008";
	
	public void OnTrigger ()
	{
		if (placeItem1.hasPlaced && placeItem2.hasPlaced)  {
			SetupManager.GetInstance().ActivateSetup(nextLevel);
		}
	}
}
