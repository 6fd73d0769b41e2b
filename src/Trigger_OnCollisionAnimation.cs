/*
 * On entering a 2D trigger, fires OnTrigger on the other object if it carries a
 * Trigger_PlayAnimation or a Trigger_AnimationAndDisable, then optionally disables or destroys
 * this object. An object holding both gets fired twice.
 */
using UnityEngine;

public class Trigger_OnCollisionAnimation : MonoBehaviour {

	public bool DisableMeToo = false;
	public bool DestroyMe = false;

	void OnTriggerEnter2D(Collider2D other) {
		bool triggered = false;

		if (other.GetComponent<Trigger_PlayAnimation>()!=null) {
			TriggerHandler.FireTrigger(other.gameObject, "OnTrigger", true, true);
			triggered = true;
		}

		if (other.GetComponent<Trigger_AnimationAndDisable>()!=null) {
			TriggerHandler.FireTrigger(other.gameObject, "OnTrigger", true, true);
			triggered = true;
		}

		if (triggered) {
			if (DisableMeToo) gameObject.SetActive(false);
			if (DestroyMe) GameObject.Destroy(gameObject);
		}
	}
}
