/*
 * Makes a world object collectable into the inventory. Update runs the sprite flicker, stops while
 * a menu is open or just closed, then on Use, with this object targeted, checks the required
 * active GameObject and the NPC visibility list; a blocked pickup shows cantPickupMsg when one is
 * set. An allowed pickup happens at once within pickUpRadius of the inventory's transform, or
 * after Movement pathfinds there. Pickup lets PreventPickupCom components veto it, builds the item
 * from the itemToAdd type name, adds and holsters it, marks collection, fires OnTrigger, hides the
 * object, then plays a sound and shows an icon message.
 */
using UnityEngine;

public class World_Item : MonoBehaviour {
	
	/// <summary>
	/// Must be the name of an Inventory_Item subclass that System.Type.GetType can resolve, for
	/// example "inv_item_Fuse".
	/// </summary>
	public string itemToAdd;
	public float pickUpRadius = 0.2f;
	
	[LocalizationField]
	public string itemName = "Item";
	[LocalizationField]
	public string cantPickupMsg = "";
	public bool showPickupMessage = true;

	public GameObject requireGOtoBeActiveForPickup;
	/// <summary>
	/// Pickup is blocked while any listed Route reports GetVisible as true.
	/// </summary>
	public Route[] requireNotVisibleNPCs;
	
	/// <summary>
	/// Time until which Use is ignored; Update pushes it 0.1 s ahead on every frame a menu is open,
	/// so the press that closes a menu does not also pick up the item.
	/// </summary>
	private float menuButtonLock = 0.0f;

    // SUBTLE FLICKER Values
    private float flickerlight;
    /// <summary>
    /// Period of the Flicker ramp, in seconds; Flicker divides by it, so it needs to stay above
    /// zero.
    /// </summary>
    float flicker_cycleDuration = 1.0f; // How long it takes to go from a to b, then back to a
    Color flicker_a = new Color(0.75f, 0.75f, 0.75f, 1.00f), flicker_b = new Color(1, 1, 1, 1);
    SpriteRenderer flicker_ren = null;

    public Inventory_Item GetItem()
	{
		// Creates a fresh instance on every call; Pickup calls it once and uses that one object
		// for the inventory and the message.
		return (Inventory_Item)System.Activator.CreateInstance(System.Type.GetType(itemToAdd));
	}
	
	// Use this for initialization
	void Start () {
		if (!Inventory.GetInstance())
		{
			Debug.Log("Couldn't find inventory object in the scene.");
		}
	}

	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.blue;
		Gizmos.DrawWireSphere(transform.position, pickUpRadius);
	}

    void Flicker()
    {
        // The SpriteRenderer is looked up lazily; with none present Flicker returns without
        // changing anything.
        if (!flicker_ren)
        {
            flicker_ren = GetComponent<SpriteRenderer>();
            if (!flicker_ren) return;
        }

        // flickerlight ramps from 0 up to the cycle length and then snaps to 0, so the colour
        // lerps from flicker_a to flicker_b and jumps back; at 0.5 s of a 1 s cycle each channel
        // is 0.875.
        flickerlight += Time.deltaTime;
        if (flickerlight > flicker_cycleDuration) flickerlight = 0.0f;
        flicker_ren.color = Color.Lerp(flicker_a, flicker_b, flickerlight / flicker_cycleDuration);
    }

    void SubtleFlicker()
    {
        flickerlight += Time.deltaTime;
		// Over a 3 s cycle the colour eases toward black for 0.25 s, back toward white until 1 s,
		// then holds white until the timer passes 3 s and resets; it shares flickerlight with
		// Flicker.
		if(flickerlight < 0.25f)
			GetComponent<SpriteRenderer>().color = Color.Lerp(GetComponent<SpriteRenderer>().color, new Color(0.0f, 0.0f, 0.0f, 1.0f), Time.deltaTime * 2.0f);
		else if(flickerlight < 1.0f)
			GetComponent<SpriteRenderer>().color = Color.Lerp(GetComponent<SpriteRenderer>().color, new Color(1.0f, 1.0f, 1.0f, 1.0f), Time.deltaTime * 2.0f);
		else if(flickerlight < 3.0f)
			GetComponent<SpriteRenderer>().color = Color.white;
		else if(flickerlight > 3.0f)
			flickerlight = 0.0f;
    }

    void Pickup()
	{
		// Components are asked in order; the first that needs an abort plays its speech and the
		// pickup stops before anything is created or changed.
		PreventPickupCom[] preventPickupComs = GetComponents<PreventPickupCom>();
		for (int i = 0; i < preventPickupComs.Length; i++)
		{
			if (preventPickupComs[i].NeedsAbort())
			{
				preventPickupComs[i].TriggerSpeech();
                return;
			}
		}

		// The item is holstered straight after being added.
		Inventory_Item obtainedItem = GetItem();
		Inventory.GetInstance().AddItem(obtainedItem);
		Inventory.GetInstance().Holster(obtainedItem);

		if (GoogleAnalyticsMgr.GetInstance().AllowSendingAnalytics())
			UniversalAnalytics.LogEvent("item_pickup", itemToAdd, SetupManager.GetInstance().currentSetup, 0);
			
		IndependentActivator ia = GetComponent<IndependentActivator>();
		if (ia != null)
			ia.isCollected = true;
			
		// The trigger fires before the object is deactivated; the sound and message below do not
		// depend on this object.
		TriggerHandler.FireTrigger(gameObject, "OnTrigger");
		gameObject.SetActive(false);

		if (AudioMgr.GetInstance())
		{
			AudioMgr.GetInstance().PlaySound("pickup");
		}

		if (MessageMgr.GetInstance() && showPickupMessage)
		{
			string iconMessage = obtainedItem.GetName() + "\n\n" + obtainedItem.GetDescription();
			// The icon is loaded from the InventoryIcons resources folder by the item's GetIcon
			// value, such as "fuse.ico".
			Sprite iconSprite = Resources.Load("InventoryIcons/" + obtainedItem.GetIcon(), typeof(Sprite)) as Sprite;
			MessageMgr.GetInstance().ShowIconFullscreen(new MessageMgr.Message(iconMessage, MessageMgr.MessageType.Fullscreen, Color.white, 5f, false, false, false), iconSprite);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		Flicker();

		if(!InputManager.GetInstance())
			return;
	
		// We don't stack {menuCancel = true} here and use OnClick, as we also use {use} which it shares with.
		if (MenuStacking.GetInstance().IsMenuOpen())
		{
			menuButtonLock = Time.time + 0.1f;
			return;
		}
		
		if (MenuStacking.GetInstance().GetWasMenuOpenJustNow())
			return;
		
		// Action within range?
		if (Inventory.GetInstance() && !DialogMgr.GetInstance().IsInterruptiveActiveOrJustSkipped && InputManager.GetInstance().GetButtonDown("Use"))
		{
			// Inside the lock window, while a fullscreen message is up, or when another object is
			// targeted, the press is ignored entirely.
			if (menuButtonLock >= Time.time)
				return;
		
			if (MessageMgr.GetInstance().msgHostFullscreen.gameObject.activeSelf)
				return;
		
			if (TargetingMgr.GetInstance().GetCurrentTarget() != gameObject)
				return;
			
			// Player has reqgo active
			bool goActiveTest = true;
			
			// With no required object set the test starts as passed, and NPC visibility is only
			// checked while it still passes.
			if (requireGOtoBeActiveForPickup)
				goActiveTest = requireGOtoBeActiveForPickup.activeSelf;
				
			if (goActiveTest)
			{
				for (int i = 0; i < requireNotVisibleNPCs.Length; i++)
				{
					if (requireNotVisibleNPCs[i].GetVisible())
					{
						goActiveTest = false;
						break;
					}
				}
			}

			// Can't be picked up if the script says so.
			if (!goActiveTest && cantPickupMsg.Length > 0 && MessageMgr.GetInstance())
			{
				// Runs whenever pickup is blocked and a message key is set, whether or not the
				// player is in range; the key is localized first.
				MessageMgr.GetInstance().AddMessage(new MessageMgr.Message(LocalizationSys.GetWithKey(cantPickupMsg), MessageMgr.MessageType.System));
			}
			
			// Distance is taken from the Inventory's transform with a strict comparison, so an
			// item exactly at pickUpRadius takes the pathfinding route.
			Transform t = Inventory.GetInstance().transform;
			
			// We're close enough to pick up the object, no assisted pathfinding needed.
			if ((transform.position - t.position).magnitude < pickUpRadius &&
				goActiveTest)
			{
				Pickup();
			}
			// We're far enough away to warrant an assisted pick up event.
			// Do it now.
			else if (goActiveTest)
			{
				Debug.Log("Initiating assisted item pick up event...");
				
				if (Movement.GetInstance())
				{
					Vector3 destination = transform.position;
                    TargetingItem targetingItemScript = GetComponent<TargetingItem>();
                    if(targetingItemScript && targetingItemScript.useDifferentPositionForPathfinding)
                    {
                        destination = targetingItemScript.pathfindingTargetPosition;
                    }
					
                    Movement.GetInstance().SetPathfindDestination(destination, Movement.PathfindMode.ItemUse,
                    delegate ()
					{
						Debug.Log("Reached the item use area, attempting to pick up item...");
						// goActiveTest is the value captured when Use was pressed; the object and
						// NPC conditions are not checked again on arrival, though Pickup still
						// consults PreventPickupCom.
						if (goActiveTest)
							Pickup();
					});
				}
			}
		}
	}
}
