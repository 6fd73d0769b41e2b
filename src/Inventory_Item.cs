using UnityEngine;

/// <summary>
/// Plain C# object, not a component. Inventory.AddItem creates subclasses with Activator, which
/// requires a public parameterless constructor.
/// </summary>
public abstract class Inventory_Item
{
    // members
    public enum uiwReturn
    {
        Used,
        Deferred,
        Cancelled,
    }

    // implement
    public abstract string GetName();
    public abstract string GetDescription();
    public abstract void Use(GameObject ownerObj);

    // provided defaults
    public virtual string GetIcon()
    {
        return "default_item_icon";
    }

    // control flavor text that is displayed when the player hasn't started the corresponding chore.
    // a start can be checked with:
    // if(AbortIfChoreNotStarted("ChoreName")) { ...
    // This function does all the sanity checks and returns true if it's failed.
    
    public bool AbortIfChoreNotStarted(string choreName)
    {
        bool ret = false;
        JournalMgr.Chore c = JournalMgr.GetInstance().GetChoreByName(choreName);
        // abort if we don't know the chore..
        if(c == null)
        {
            ret = true;
        }
        // .. or it hasn't been started
        else if(!c.started)
        {
            ret = true;
        }
        // finito
        if(ret)
        {
            return true;
        }
        return false;
    }

    // items can be combined. if the base returns null, the combination has failed
    public virtual Inventory_Item CombineWith(Inventory_Item otherItem)
    {
        return null;
    }

    // check another thing (item use trigger) is being blocked by in-world item use
    protected bool GetUseTriggersOtherThings()
    {
        GameObject cur = TargetingMgr.GetInstance().GetCurrentTarget();
        ItemUseArea[] areas = GameObject.FindObjectsOfType<ItemUseArea>();
        for (int i = 0; i < areas.Length; i++)
        {

            // start with a check if we're in the correct item use area
            bool typeAllowed = (areas[i].allowedItem == GetType().ToString() || areas[i].allowedItem == GetType().BaseType.ToString());
            if (typeAllowed && areas[i].CheckInside(Movement.GetInstance().transform.position))
            {
                if (cur == areas[i].gameObject)
                {
                    Debug.Log("GetUseTriggerOtherThints failed at use area: " + areas[i]);
                    return true;
                }
            }
        }

        TriggerMgr[] mgms = GameObject.FindObjectsOfType<TriggerMgr>();
        for(int i = 0; i < mgms.Length; i++)
        {
            if(mgms[i].requireUseButtonToActivate)
            {
                if(mgms[i].CheckInside(Movement.GetInstance().transform.position))
                {
                    if (cur == mgms[i].gameObject)
                    {
                        Debug.Log("GetUseTriggerOtherThints failed at trigger: " + mgms[i]);
                        return true;
                    }
                }
            }
        }
        return false;
    }

    // UseInWorld: we might leave the inventory closed
    public uiwReturn UseInWorld(GameObject ownerObj)
    {
        // start with a check if we're in the correct item use area
        ItemUseArea[] areas = GameObject.FindObjectsOfType<ItemUseArea>();
        for (int i = 0; i < areas.Length; i++)
        {
            bool typeAllowed = (areas[i].allowedItem == GetType().ToString() || areas[i].allowedItem == GetType().BaseType.ToString());
            if (typeAllowed)
            {
                // check the range if we are outside of the defined area but are in a range for pathfinding
                bool tooFar = false;
                GameObject ti = null;
                TargetingItem titm = areas[i].GetComponentInChildren<TargetingItem>();
                if (titm)
                {
                    ti = titm.gameObject;
                }
                if (areas[i].externalTargetingObject)
                {
                    ti = areas[i].externalTargetingObject;
                }
                
                // verify we are aiming at it before even attempting any operation
                if(ti)
                {
                    if(TargetingMgr.GetInstance().GetCurrentTarget() != ti.gameObject )
                    {
                        continue;
                    }

                    // tooFar is set when the player is farther away than the targeting distance,
                    // which forces the walking branch even from inside the area. With a range of 3
                    // and a distance of 5 the player walks.
                    if(areas[i].useRequiresTargetingDistance)
                    {
                        // only then
                        float dist = (areas[i].transform.position - Movement.GetInstance().transform.position).magnitude;

                        // safety for differing values
                        float targetingDist = TargetingMgr.GetInstance().maxAutoTargetRange;
                        // The override applies only when positive. 0 keeps the manager's range.
                        if(titm && titm.overrideMaxTargetDistance > 0.0f)
                        {
                            targetingDist = titm.overrideMaxTargetDistance;
                        }

                        if (dist > targetingDist)
                        {
                            tooFar = true;
                        }
                    }
                }

                if (areas[i].CheckInside(ownerObj.transform.position) && !tooFar)
                {
                    // block if inside a route that's not current
                    Route rt = areas[i].GetComponentInParent<Route>();
                    // Inside a Route, the area is used only while its current floor is active.
                    // Otherwise the search continues with the next area.
                    if (rt)
                    {
                        if (rt.currentFloor.activeSelf)
                        {
                            Inventory.GetInstance().FlashHolsteredItem();
                            areas[i].TriggerItemUse();
                            Inventory.GetInstance().CloseMenu();
                            return uiwReturn.Used;
                        }
                    }
                    else
                    {
                        Inventory.GetInstance().FlashHolsteredItem();
                        areas[i].TriggerItemUse();
                        Inventory.GetInstance().CloseMenu();
                        return uiwReturn.Used;
                    }
                }
                else if (!MenuStacking.GetInstance().GetWasMenuOpenJustNow())
                {
                    // else if the distance is sufficient to be worth autowalking to, mark that place as item use destination
                    if (ti)
                    {
                        Debug.Log("Initiating assisted item use event...");
                        if (Movement.GetInstance())
                        {
                            // coming from a use area, set to this position
                            Vector3 target = areas[i].transform.position;

                            // but the user might want a different behaviour
                            TargetingItem t = ti.GetComponent<TargetingItem>();
                            if (t && t.useDifferentPositionForPathfinding)
                            {
                                target = t.pathfindingTargetPosition;
                            }

                            Movement.GetInstance().SetPathfindDestination(target, Movement.PathfindMode.ItemUse, delegate
                            {
                                Debug.Log("Reached the item use area, attempting to use item...");

                                // TargetingLock handling done intentionally before reaching the destination to prevent problems
                                TargetingMgr.GetInstance().SetTarget(ti);
                                Use(ownerObj);
                            });

                            return uiwReturn.Deferred;
                        }
                    }
                }
            }
        }
        return uiwReturn.Cancelled;
    }

    // wrap UseInWorld so boilerplate code doens't have to be re-created everywhere
    // 1st: Message if unused
    // 2nd: Message if used
    public bool GenericUse(GameObject ownerObj, string normalMsg, string useMsg)
    {
        switch (UseInWorld(ownerObj))
        {
            case uiwReturn.Used:
                if (useMsg.Length > 0)
                {
                    ownerObj.GetComponent<Inventory>().ShowMessage(useMsg);
                }
                return true; // no point in switching again
            case uiwReturn.Deferred:
                return true; // same again, item use to be continued later
            case uiwReturn.Cancelled:
                if (normalMsg.Length > 0)
                {
                    ownerObj.GetComponent<Inventory>().ShowMessage(normalMsg);

                    bool instantHUDCue = false;
                    if(TargetingMgr.GetInstance())
                    {
                        GameObject target = TargetingMgr.GetInstance().GetCurrentTarget();
                        // A Route target gets no invalid sound.
                        if(target && target.GetComponent<Route>())
                        {
                            instantHUDCue = true;
                        }
                    }

                    if (!instantHUDCue && AudioMgr.GetInstance())
                    {
                        AudioMgr.GetInstance().PlaySound("invalid_action");
                    }
                }
                return false;
        }
        return false;
    }

    // GenericUse with default parameters
    public bool GenericUse(GameObject ownerObj)
    {
        // No message on failure. On success, a localized prefix plus the item name.
        return GenericUse(ownerObj, "", LocalizationSys.GetWithKey("ID1187") + GetName());
    }
}
