/*
 * Lets the player read the current chapter's riddle by pressing Use while this object is the
 * current target. Update checks menu state, input and targeting. When the player is within
 * pickUpRadius it calls UseItem at once; otherwise it asks Movement to pathfind to the item, or to
 * the TargetingItem's alternate position, and calls UseItem on arrival. UseItem localizes the
 * riddle key from the journal's kill page for the current chapter and queues it as a fullscreen
 * message.
 */
using UnityEngine;

public class Ouija_Item : MonoBehaviour {
	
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
		// The object deactivates itself whenever it is enabled while the journal's hasOuija flag
		// is false.
		if (!JournalMgr.GetInstance().hasOuija)
		{
			gameObject.SetActive(false);
		}
	}
	
	void UseItem()
	{
		// The kill page is chosen by indexing killPages with currentChapter, so the riddle follows
		// chapter progress.
		string riddleText = LocalizationSys.GetWithKey(JournalMgr.GetInstance().killPages[JournalMgr.GetInstance().currentChapter].riddle);
		if (MessageMgr.GetInstance())
		{
			MessageMgr.GetInstance().AddMessage(new MessageMgr.Message(riddleText, MessageMgr.MessageType.Fullscreen));
			MessageMgr.GetInstance().msgHostFullscreen.GetComponent<UnityEngine.UI.Image>().enabled = true;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Input is ignored while a menu is open and on the frame flagged as just after one closed.
		if (MenuStacking.GetInstance().IsMenuOpen())
			return;
		
		if (MenuStacking.GetInstance().GetWasMenuOpenJustNow())
			return;
			
		// InputManager is null-checked here, so nothing happens until the Movement and
		// InputManager singletons both exist.
		if (Movement.GetInstance() && InputManager.GetInstance() && InputManager.GetInstance().GetButtonDown("Use") && TargetingMgr.GetInstance().GetCurrentTarget() == gameObject)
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
				Debug.Log("Initiating assisted Ouija use event...");
				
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
							Debug.Log("Reached the item, attempting to interface with it...");
							UseItem();
						});
				}
			}
		}
	}
}
