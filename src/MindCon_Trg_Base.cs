/*
 * Base for mind-control targets: MindControl selects one only while GetWeakMind returns true, and
 * later calls its Interact.
 */
using UnityEngine;

public abstract class MindCon_Trg_Base : PowerTarget_Base {

	public GameObject requiredDestinationObject;

	public bool calculatedForStat;

	public virtual bool GetWeakMind(){
		
		return true;
	}

	public abstract void Interact (MindControl master);
}
