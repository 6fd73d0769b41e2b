/*
 * Fires this object's triggers when a watched transform is inside the area inherited from
 * Area_Base; by default the watched transform is the object tagged targetTag. Update first checks
 * who owns the camera, fullscreen text or FMV, open menus, the blindfold fade, an optional Use
 * press on this zone's targeting item, and the target's floor. ActivateTrg then applies the repeat
 * cooldown, the wait after the inventory closes, and every Checker_Base on the object. A Use press
 * from outside the area pathfinds the player to the targeting item and calls ActivateTrg on
 * arrival.
 */
using System;
using UnityEngine;

public class TriggerMgr : Area_Base
{
	public bool requireUseButtonToActivate = false;
	public bool singleActivationOnly = false;
	public bool requireNoEffectsAreOn;
	
	float timeAfterEffectEndsBeforeTriggeringAllowed = 2.0f;
	float _effectBasedDelay = -1;

	public string targetTag = "Player";
	
	public bool useDelayedTriggering = false;
	public float delayedCallingDuration = 3.5f;
	
	[NonSerialized] public bool skipExecution;
	
	public GameObject requiredFloorForTarget;

	public TargetingItem trgItm;
	public Transform trg;
	
	public bool disableIfCameraTaken;
	
	public float minRepeatDuration;
	float lastCall;
	
	public bool allowAfterComingFromInventory = true;
	float _lastInventoryTime = -1.0f;
	
	Checker_Base[] _cBases;

	float fsTxtOpen = -1;
	public bool disableWhenFStextIsOn;

	void Start()
	{
		if (!trg)
		{
			GameObject target = GameObject.FindGameObjectWithTag(targetTag);
			if (target != null) trg = target.transform;
		}
		
		if (!trgItm)
		{
			trgItm = GetComponentInChildren<TargetingItem>();
		}
	}
	
	public bool ManualCheck()
	{
		if (!trg) return false;
		
		return this.CheckInside(trg.position);
	}
	
	Checker_Base[] CheckerBases
	{
		get
		{
			// Checkers are fetched once, so checkers added later are never consulted.
			if (_cBases == null)
			{
				_cBases = GetComponents<Checker_Base>();
			}
			
			return _cBases;
		}
	}
	
	/// <summary>
	/// singleActivationOnly disables the zone once every gate has passed, so a blocked attempt
	/// keeps the single activation.
	/// </summary>
	void ActivateTrg()
	{
		// Example: minRepeatDuration = 2 and lastCall = 10 block calls until time 12. lastCall is
		// stamped before the checkers run, so an attempt they block still restarts the cooldown.
		if (Time.time < lastCall + minRepeatDuration) return;
		
		if (!allowAfterComingFromInventory && Time.time < _lastInventoryTime + 1.0f)
		{
			return;
		}
		lastCall = Time.time;
		
		for (int i = 0; i < CheckerBases.Length; i ++)
		{
			if (!CheckerBases[i].CheckAllowed())
				return;
		}
		
		if (singleActivationOnly) enabled = false;
		
		if (useDelayedTriggering)
		{
			// The delay starts only after all gates pass, and disabling this component for
			// singleActivationOnly does not cancel the pending Invoke.
			Invoke("LaunchTrigger", delayedCallingDuration);
		}
		else
		{
			gameObject.FireTrigger();
		}
	}
	
	// Update is called once per frame
    void Update()
	{		
		// Every frame the inventory stays open restamps this time, which gives a one-second wait
		// after it closes.
		if (!allowAfterComingFromInventory && Inventory.GetInstance() && Inventory.GetInstance().IsMenuOpen())
		{
			_lastInventoryTime = Time.time;
		}
		
		if (disableIfCameraTaken && CameraFollowing.GetInstance() && CameraFollowing.GetInstance().TargetAccessor != Movement.GetInstance().transform)
		{
			return;
		}
		
		if (disableWhenFStextIsOn)
		{
			// && binds tighter than ||, so the FMV menu check runs even when there is no
			// MessageMgr.
			if (MessageMgr.GetInstance() && MessageMgr.GetInstance().IsFullscreenActive() || MenuStacking.GetInstance().IsMenuOpen(MenuStacking.MenuMask.FMV))
			{
				fsTxtOpen = Time.time;
			}
			
			if (Time.time < fsTxtOpen + 0.5f)
			{
				return;
			}
		}
		
        if (!trg)
		{
            return;
		}
		
		if (skipExecution) return;
		
		if (MessageMgr.GetInstance() && MessageMgr.GetInstance().msgHostFullscreen.gameObject.activeSelf) return;
		
		if (MenuStacking.GetInstance().IsMenuOpen())
		{
			return;
		}
		
		if (requireNoEffectsAreOn)
		{
			if (BlindfoldFadeSys.GetInstance() && BlindfoldFadeSys.GetInstance().IsInProgress)
			{
				// Example: a fade still running at time 5 keeps the zone blocked until time 7.
				_effectBasedDelay = Time.time + timeAfterEffectEndsBeforeTriggeringAllowed;
			}
			
			if (Time.time < _effectBasedDelay)
			{
				return;
			}
		}
		
		bool canUse = true;
		if (requireUseButtonToActivate)
		{
			// GetButtonDown is true only on the frame of the press, so in this mode the zone fires
			// once per press instead of on every frame inside.
			canUse = InputManager.GetInstance() && InputManager.GetInstance().GetButtonDown("Use");
			
			if (canUse)
			if (trgItm && TargetingMgr.GetInstance().GetCurrentTarget() != trgItm.gameObject)
			{
				canUse = false;
			}
		}
		
		if (canUse)
		{
			if (requiredFloorForTarget)
			{
				Route targetRoute = trg.GetComponent<Route>();
				if (targetRoute && targetRoute.currentFloor != requiredFloorForTarget)
				{
					return;
				}
			}
			
			if (this.CheckInside(this.trg.position))
			{
				if (!MenuStacking.GetInstance().GetWasMenuOpenJustNow())
				{
					ActivateTrg();
				}
			}
			
			else if (requireUseButtonToActivate && trgItm && !MenuStacking.GetInstance().GetWasMenuOpenJustNow())
			{
				Debug.Log("Initiating assisted trigger manager trigger event...");
				
				if (Movement.GetInstance())
				{
					Vector3 pos = trgItm.transform.position;
					
					if (trgItm.useDifferentPositionForPathfinding)
					{
						pos = trgItm.pathfindingTargetPosition;
					}
					
					// The arrival callback goes through ActivateTrg's gates only, not the inside
					// test or the checks in Update.
					Movement.GetInstance().SetPathfindDestination(pos, Movement.PathfindMode.TriggerUse, delegate
									{
										Debug.Log("Reached the item use area, attempting to trigger the zone...");
										ActivateTrg();
									});
				}
			}
		}
    }

	void LaunchTrigger()
	{
		gameObject.FireTrigger();
	}
}
