/*
 * On the first trigger, hides the fireball, fires the cross trigger and plays a hit sound. Later
 * triggers do nothing until Reset clears the flag.
 */
using UnityEngine;

public class Trigger_FireballHit : MonoBehaviour {

	bool triggered = false;
	public GameObject fireballObj;
	public GameObject crossTrigger;

	public void OnTrigger()
	{
		if (!triggered)
		{
			triggered = true;
			fireballObj.SetActive(false);
			TriggerHandler.FireTrigger(crossTrigger, "OnTrigger", true, true);

			if (AudioMgr.GetInstance()) {
				AudioMgr.GetInstance().PlaySound("fireballhit", false, 1.0f);
			}
		}
	}

	public void Reset()
	{
		triggered = false;
	}


}
