using UnityEngine;

public class Trigger_SetFreezePlay : MonoBehaviour {

	public Route target;
	public bool setTo;

	public void OnTrigger() {
		Route nr = target;

		// Falls back to a Route on this object.
		if (!nr) nr = GetComponent<Route>();
		
		if (nr) {
			nr.playWithWorldFreeze = setTo;
		}
	}

}
