/*
 * Sets playWithWorldFreeze on target, or on this object's Route when target is unset.
 */
using UnityEngine;

public class Trigger_SetFreezePlay : MonoBehaviour {

	public Route target;
	public bool setTo;

	public void OnTrigger() {
		Route route = target;

		if (!route) route = GetComponent<Route>();
		
		if (route) {
			route.playWithWorldFreeze = setTo;
		}
	}

}
