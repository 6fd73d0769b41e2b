/*
 * Remembers where an object started and which floor it was on, puts it back there on Respawn, and
 * carries both values through save data. SavingInstance_RespawnPos copies them to and from the
 * sibling ObjectRespawn and marks it as set up, so a later Start leaves the loaded values alone.
 * Respawn takes back a collected item or tricycle before moving the object home and activating it.
 */
using UnityEngine;
using System.Runtime.Serialization;

[System.Serializable]
public class SaveData_RespawnPos : ISerializable
{
    public Vector3 pos;
    public string curFloor;

    public SaveData_RespawnPos(SerializationInfo info, StreamingContext context)
    {
        pos.x = (float) info.GetValue("pos_x", typeof(float));
        pos.y = (float) info.GetValue("pos_y", typeof(float));
        pos.z = (float) info.GetValue("pos_z", typeof(float));

        curFloor = (string) info.GetValue("curFloor", typeof(string));
    }

    public SaveData_RespawnPos() { }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("pos_x", pos.x);
        info.AddValue("pos_y", pos.y);
        info.AddValue("pos_z", pos.z);
        info.AddValue("curFloor", curFloor);
    }
}

public class SavingInstance_RespawnPos : SavingInstance_Base
{
    public override string Save()
    {
        SaveData_RespawnPos saveData = new SaveData_RespawnPos();

        ObjectRespawn respawn = GetComponent<ObjectRespawn>();

        // Saves origPos, the recorded start point, not the current position, so a load restores
        // the place Respawn sends the object to.
        saveData.pos = respawn.origPos;
        saveData.curFloor = respawn.curFloor;

        return Serialize(saveData);
    }

    public override void Load(string data)
    {
        SaveData_RespawnPos saveData = Deserialize<SaveData_RespawnPos>(data);

        ObjectRespawn respawn = GetComponent<ObjectRespawn>();

        respawn.origPos = saveData.pos;
        respawn.curFloor = saveData.curFloor;
        // Without this, a Start that runs after Load would call CacheFloor and overwrite origPos
        // with the current transform position.
        respawn.hasSetup = true;
    }
}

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
	/// Runs only once. It needs floorActivator.currentFloor set when the component has a
	/// FloorIndependentActivator.
	/// </summary>
	void CacheFloor()
    {
		if (!hasSetup)
		{
			origPos = transform.position;
			hasSetup = true;

			var floorActivator = GetComponent<FloorIndependentActivator>();

			if (floorActivator)
			{
				curFloor = floorActivator.currentFloor.name;
			}
		}
	}

	public void Respawn()
	{
		var floorActivator = GetComponent<FloorIndependentActivator>();

		// A Respawn before setup only records the current position and floor, then returns without
		// moving or activating anything.
		if (!hasSetup)
		{
			origPos = transform.position;

			if (floorActivator)
			{
				curFloor = floorActivator.currentFloor.name;
			}

			hasSetup = true;

			return;
		}

		var activator = GetComponent<IndependentActivator>();
		var trike = GetComponent<Tricycle_Item>();
		var worldItem = GetComponent<World_Item>();

		if (floorActivator)
		{
			// Looks up the saved floor name under the room binding's transform. If nothing
			// matches, currentFloor keeps its value.
			var newFloor = StaticRoomBinding.GetInstance().transform.Find(curFloor);

			if (newFloor)
			{
				floorActivator.currentFloor = newFloor.gameObject;
			}
		}

		if (worldItem)
		{
			if (activator)
			{
				// The item is removed only when it is marked collected and is still in the
				// inventory. The position reset below runs in both cases.
				if (activator.isCollected && Inventory.GetInstance() && Inventory.GetInstance().HasItem(worldItem.itemToAdd))
				{
					Inventory.GetInstance().RemoveItemNow(worldItem.itemToAdd);
					activator.isCollected = false;
				}

				transform.position = origPos;
			}
		}
		else if (trike)
		{
			// Get trike from backpack.
			if (activator)
			{
				if (activator.isCollected)
				{
					activator.isCollected = false;

					Movement.GetInstance().StopTricycle();
				}

				transform.position = origPos;
			}
		}

		// Every call that gets past setup ends with the object active, even when it has neither
		// World_Item nor Tricycle_Item.
		gameObject.SetActive(true);
	}
}
