/*
 * On trigger, fires a named trigger on a target object, either at once or after a countdown. The
 * countdown subtracts fixed ticks and pauses while a menu is open unless told to ignore menus.
 */
using UnityEngine;

public class Trigger_DelayedCallOther : MonoBehaviour {

	public GameObject targetObj = null;
	public string methodName = "OnTrigger";
	public float delay = 3.0f;

	private float timer = 0.0f;
	
	/// <summary>
	/// Each repeat subtracts this fixed amount, not the real elapsed time.
	/// </summary>
	private float timerTick = 0.01f;

	public bool disregardMenuStatus = false;

	void Exec()
	{
		if (targetObj) {
			TriggerHandler.FireTrigger(targetObj, methodName, true, true);
		}
	}

	public void OnTrigger()
	{ 
		if (delay <= 0.0f) {
			Exec();
		} else {
			timer = delay;
			// A countdown already running starts over instead of ticking twice.
			CancelInvoke("WaiterTick");
			InvokeRepeating("WaiterTick", 0, timerTick);
		}
	}
	
	void WaiterTick()
	{
		if (!disregardMenuStatus && MenuStacking.GetInstance () && MenuStacking.GetInstance().IsMenuOpen()) {
			return;
		}

		timer -= timerTick;
		// Strict comparison, so the call happens on the tick after the timer reaches zero.
		if (timer < 0.0f) {
			Exec();
			CancelInvoke("WaiterTick");
		}
	}
}
