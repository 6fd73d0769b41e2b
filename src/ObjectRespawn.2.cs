using UnityEngine;

/// <summary>
/// Remembers the start position and floor so an item can be put back and, if collected, taken out
/// of the inventory.
/// </summary>
public class ObjectRespawn : MonoBehaviour {
	[System.NonSerialized]
	public Vector3 origPos = Vector3.zero;
	[System.NonSerialized]
	public bool hasSetup = false;
	[System.NonSerialized]
	public string curFloor = null;

	void Start() {
		CacheFloor();
	}

	/// <summary>
	/// Runs only once. It needs fl.currentFloor set when the component has a
	/// FloorIndependentActivator.
	/// </summary>
	void CacheFloor()
    {
		if (!hasSetup)
		{
			origPos = transform.position;
			hasSetup = true;

			var fl = GetComponent<FloorIndependentActivator>();

			if (fl)
			{
				curFloor = fl.currentFloor.name;
			}
		}
	}

	public void Respawn()
	{
		var fl = GetComponent<FloorIndependentActivator>();

		// The first call only records the state and does not move anything.
		if (!hasSetup)
		{
			origPos = transform.position;

			if (fl)
			{
				curFloor = fl.currentFloor.name;
			}

			hasSetup = true;

			return;
		}

		var inda = GetComponent<IndependentActivator>();
		var trike = GetComponent<Tricycle_Item>();
		var worldi = GetComponent<World_Item>();

		if ((bool)fl)
		{
			// The floor is found again by name, because the old floor object may have been
			// replaced.
			var newFloor = StaticRoomBinding.GetInstance().transform.Find(curFloor);

			if (newFloor)
			{
				fl.currentFloor = newFloor.gameObject;
			}
		}

		if ((bool)worldi)
		{
			if ((bool)inda)
			{
				if (inda.isCollected && Inventory.GetInstance() && Inventory.GetInstance().HasItem(worldi.itemToAdd))
				{
					Inventory.GetInstance().RemoveItemNow(worldi.itemToAdd);
					inda.isCollected = false;
				}

				transform.position = origPos;
			}
		}
		else if ((bool)trike)
		{
			// Get trike from backpack.
			if ((bool)inda)
			{
				if (inda.isCollected)
				{
					inda.isCollected = false;

					Movement.GetInstance().StopTricycle();
				}

				transform.position = origPos;
			}
		}

		// Always shown again, even if the activator would hide it.
		gameObject.SetActive(true);
	}
}
