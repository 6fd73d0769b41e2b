/*
 * A mind-control target whose Interact fires the OnTrigger trigger on its own object.
 */
using UnityEngine;

public class MindCon_Trg_FireTrigger : MindCon_Trg_Base {
	
	public override void Interact (MindControl m){
		
		TriggerHandler.FireTrigger(gameObject, "OnTrigger", true, true);
	}
}
