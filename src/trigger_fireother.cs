/*
 * On trigger, fires the named trigger on the target object if one is set.
 */
using UnityEngine;

public class Trigger_FireOther : MonoBehaviour {

	public GameObject target = null;
	public string triggerName = "OnTrigger";

	public void OnTrigger()
	{
		if (target) {
			TriggerHandler.FireTrigger(target, triggerName, true, true);
		}
	}
}
