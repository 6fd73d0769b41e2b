/*
 * On trigger, deactivates its own object, then saves the game when a saving manager exists.
 */
using UnityEngine;

public class Trigger_Checkpoint : MonoBehaviour {
	
	public void OnTrigger()
	{
		gameObject.SetActive (false);
		
		if (SavingManager.GetInstance() != null) {
			SavingManager.GetInstance ().SaveGame (false);
		}
	}
}
