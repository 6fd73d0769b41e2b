/*
 * Base for memory-erase targets; Confusion calls Interact on the current one.
 */
using UnityEngine;

public abstract class Confusion_Trg_Base : PowerTarget_Base {
	
	public bool nonTargetable;
	
	public abstract void Interact(Confusion master);
}
