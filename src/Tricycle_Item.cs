/*
 * Drives a targetable tricycle with two actions: Use plays a dialog line and Mount calls
 * Movement.StartTricycle. Each frame Update first points its FloorIndependentActivator at the
 * first active child of the StaticRoomBinding object. Then, when no menu is open and this object
 * is the current target, it reads the Use and Mount buttons. Either action runs at once within
 * pickUpRadius; otherwise AssistedUse or AssistedBoarding sends Movement pathfinding to the item,
 * or to the TargetingItem's alternate position, and runs the action in the arrival callback.
 */
using UnityEngine;

public class Tricycle_Item : MonoBehaviour {
	
	public float pickUpRadius = 0.2f;

    /// <summary>
    /// Fetched in Start; Update rewrites its currentFloor every frame before reading input.
    /// </summary>
    private FloorIndependentActivator fia = null;

    // Use this for initialization
    void Start () {
        fia = GetComponent<FloorIndependentActivator>();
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
		// A missing JournalMgr also hides the tricycle, so it stays visible on enable only when
		// the journal exists and hasTricycle is true.
		if (JournalMgr.GetInstance())
		{
			if(!JournalMgr.GetInstance().hasTricycle)
				gameObject.SetActive(false);
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
	
	void UseItem()
	{
		string speakerCharacter = "Lucifer: ";
		string dialogEventId = "ID2366";
		string dialogInjectionText = "";
		// The line is registered with the journal only if one exists, but the dialog queue call
		// below runs either way.
		if (JournalMgr.GetInstance())
			JournalMgr.GetInstance().RegisterLine(speakerCharacter, dialogEventId, dialogInjectionText);
		DialogMgr.GetInstance().AddToQueue(new DialogMgr.DialogData(DialogMgr.CharacterName.Lucifer, speakerCharacter, dialogEventId, dialogInjectionText, null, false), true);
	}

	/// <summary>
	/// Mounting is handed entirely to Movement; this component keeps no ridden state of its own.
	/// </summary>
	void MountItem()
	{
		Movement.GetInstance().StartTricycle();
	}
	
	void AssistedUse()
	{
		Debug.Log("Initiating assisted Tricycle use event...");
			
		if (Movement.GetInstance())
		{
			Vector3 destination = transform.position;
			TargetingItem targetingItemScript = GetComponent<TargetingItem>();
			if(targetingItemScript && targetingItemScript.useDifferentPositionForPathfinding)
			{
				destination = targetingItemScript.pathfindingTargetPosition;
			}
					
			// The pathfind callback runs UseItem only once the player reaches the destination.
			Movement.GetInstance().SetPathfindDestination(destination, Movement.PathfindMode.ItemUse,
                delegate ()
				{
					Debug.Log("Reached the item, attempting to interface with it...");
					UseItem();
				});
		}
	}

	void AssistedBoarding()
	{
		Debug.Log("Initiating assisted Tricycle board event...");
			
		if (Movement.GetInstance())
		{
			Vector3 destination = transform.position;
			TargetingItem targetingItemScript = GetComponent<TargetingItem>();
			if(targetingItemScript && targetingItemScript.useDifferentPositionForPathfinding)
			{
				destination = targetingItemScript.pathfindingTargetPosition;
			}
					
			// Same pathing as AssistedUse, but the arrival callback mounts instead of playing the
			// dialog.
			Movement.GetInstance().SetPathfindDestination(destination, Movement.PathfindMode.ItemUse,
                delegate ()
				{
					Debug.Log("Reached the item, attempting to interface with it...");
					MountItem();
				});
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (MenuStacking.GetInstance().GetWasMenuOpenJustNow())
			return;

        // Bind our FIA to the currently active floor.
        if (fia && StaticRoomBinding.GetInstance())
        {
            // Takes the first active child in hierarchy order; if no child is active, currentFloor
            // keeps its previous value.
            for(int i = 0; i < StaticRoomBinding.GetInstance().transform.childCount; i++)
            {
                if(StaticRoomBinding.GetInstance().transform.GetChild(i).gameObject.activeSelf)
                {
                    fia.currentFloor = StaticRoomBinding.GetInstance().transform.GetChild(i).gameObject;
                    break;
                }
            }
        }

        if (Movement.GetInstance() && !MenuStacking.GetInstance().IsMenuOpen())
		{
            // Targeting is checked before any input, so neither button does anything for an
            // untargeted tricycle.
            if(TargetingMgr.GetInstance().GetCurrentTarget() != gameObject) return;

			// Computed once, so Use and Mount pressed in the same frame share one distance result
			// and both actions can run.
			bool closeEnough = (transform.position - Movement.GetInstance().transform.position).magnitude <= pickUpRadius;

			if(InputManager.GetInstance().GetButtonDown("Use"))
			{
				if(closeEnough)
					UseItem();
				else
					AssistedUse();
			}

            if(InputManager.GetInstance().GetButtonDown("Mount"))
            {
				if(closeEnough)
                	MountItem();
				else
					AssistedBoarding();
            }
		}
	}
}
