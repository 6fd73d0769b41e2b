/*
 * Base for telekinesis targets: Telekinesis calls Interact, and it calls Cancel (empty here) when
 * it drops a held target.
 */
using UnityEngine;

public abstract class Tel_Target_Base : PowerTarget_Base {
	
	public abstract void Interact (Telekinesis master);

	public virtual void Cancel(){

	}
}
