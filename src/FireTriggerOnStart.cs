/*
 * Fires this object's triggers each time it is enabled, either immediately or after delay seconds.
 */
using UnityEngine;

public class FireTriggerOnStart : MonoBehaviour {
	public float delay;
	
	void OnEnable()
	{
		if (delay <= 0.0f)
			gameObject.FireTrigger();
		else
			Invoke("Act", delay);
	}
	
	void Act()
	{
		if (gameObject.activeInHierarchy)
			gameObject.FireTrigger();
	}
}
