/*
 * On trigger, clears an active alert on the NPC's delayed-alert component and resets its confused
 * flag.
 */
using UnityEngine;

public class Trigger_CancelNpcStates : MonoBehaviour {

	public Route npc = null;

	public void OnTrigger()
	{
		Confu_Trg_DelayedAlert alert = npc.GetComponent<Confu_Trg_DelayedAlert>();
		if (alert && alert.alert) {
			alert.ClearAlert();
		}

		// Looks up the same component type as above.
		Confu_Trg_DelayedAlert delay = npc.GetComponent<Confu_Trg_DelayedAlert>();
		if (delay) {
			delay.IsConfused = false;
		}
	}
}
