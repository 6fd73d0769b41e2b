/*
 * Fires this object's triggers every frame while either flashlight object of the scene's
 * Flashlight_Controller is active. Both references must be set for this to happen, and the
 * component disables itself if no controller exists.
 */
using System;
using UnityEngine;

public class TriggerOnFlashlight : MonoBehaviour
{

	private Flashlight_Controller flcon;

	private void Start()
	{
		this.flcon = UnityEngine.Object.FindObjectOfType<Flashlight_Controller>();
		if (!this.flcon)
		{
			base.enabled = false;
		}
	}

	private void Update()
	{
		if (this.flcon && this.flcon.flashlightObj && this.flcon.flashlightDayObj && (this.flcon.flashlightObj.activeInHierarchy || this.flcon.flashlightDayObj.activeInHierarchy))
		{
			base.gameObject.FireTrigger();
		}
	}
}
