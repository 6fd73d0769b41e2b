/*
 * An area where an allowed item is used. TriggerItemUse calls Eat on every Trigger_Inspect in the
 * scene, fires this object's OnTrigger handlers, plays the success sound if emitSounds is set and
 * marks the area used. Other triggers use the sound helpers and ManualCheck to reach the inherited
 * inside test.
 */
using System;
using UnityEngine;

public class ItemUseArea : Area_Base
{
	public bool useRequiresTargetingDistance;
	
	public GameObject externalTargetingObject;
	
	public bool used;
	
	public string allowedItem = string.Empty;

	public bool emitSounds = true;

	public void Sound_Success()
	{
		if (AudioMgr.GetInstance())
		{
			AudioMgr.GetInstance().PlaySound("item_use_correct");
		}
	}

	public void Sound_Failure()
	{
		if (AudioMgr.GetInstance())
		{
			AudioMgr.GetInstance().PlaySound("invalid_action");
		}
	}

	public void TriggerItemUse()
	{
		Trigger_Inspect[] inspects = UnityEngine.Object.FindObjectsOfType<Trigger_Inspect>();
		for (int i = 0; i < inspects.Length; i++)
		{
			inspects[i].Eat();
		}
		
		base.gameObject.FireTrigger();
		
		if (emitSounds) Sound_Success();
		this.used = true;
	}
	
	public bool ManualCheck(Vector3 pos)
	{
		return this.CheckInside(pos);
	}
}
