using UnityEngine;

/// <summary>
/// World object that becomes the music box inventory item; it stays in the scene only while the
/// journal says the music box is owned.
/// </summary>
public class Musicbox_Item : MonoBehaviour {
	
	public float pickUpRadius = 0.2f;

	// Use this for initialization
	void Start () {
		if (!Movement.GetInstance())
		{
			Debug.Log("Couldn't find movement object in the scene.");
		}
	}

	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.blue;
		Gizmos.DrawWireSphere(transform.position, pickUpRadius);
	}

	void OnEnable()
	{
		// Runs on every enable, so the object hides itself again whenever the flag is false.
		if (!JournalMgr.GetInstance().hasMusicBox)
		{
			gameObject.SetActive(false);
		}
	}
	
	void UseItem()
	{
		Inventory.GetInstance().AddItem("inv_item_Musicbox", true);
		
		IndependentActivator ia = GetComponent<IndependentActivator>();
		if (ia != null)
			ia.isCollected = true;

		// Deactivate after adding so the same object cannot be picked up twice.
		gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Skips the frame a menu closed, so the "Use" press that closed it is not also taken as a
		// pickup.
		if (MenuStacking.GetInstance().GetWasMenuOpenJustNow())
			return;
		
		if (Movement.GetInstance() && InputManager.GetInstance().GetButtonDown("Use") && TargetingMgr.GetInstance().GetCurrentTarget() == gameObject)
		{
			// We're close enough to pick up the object, no assisted pathfinding needed.
			if ((transform.position - Movement.GetInstance().transform.position).magnitude <= pickUpRadius)
			{
				UseItem();
			}
			// We're far enough away to warrant an assisted pick up event.
			// Do it now.
			else
			{
				Debug.Log("Initiating assisted MusicBox use event...");
				
				if (Movement.GetInstance())
				{
					Vector3 destination = transform.position;
					TargetingItem targetingItemScript = GetComponent<TargetingItem>();
					if(targetingItemScript && targetingItemScript.useDifferentPositionForPathfinding)
					{
						destination = targetingItemScript.pathfindingTargetPosition;
					}
					
					// The callback runs only once the player reaches the destination, and then
					// adds the item just as a close pickup would.
					Movement.GetInstance().SetPathfindDestination(destination, Movement.PathfindMode.ItemUse,
						delegate ()
						{
							Debug.Log("Reached the item, attempting to interface with it...");
							UseItem();
						});
				}
			}
		}
	}
}
