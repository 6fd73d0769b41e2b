using UnityEngine;

/// <summary>
/// Saves the collected flag of the object's FloorIndependentActivator and the name of its current
/// floor. On load it restores the flag and looks the floor up again by name.
/// </summary>
public class SavingInstance_FloorIndActivator : SavingInstance_Base
{
    public override string Save()
    {
        SaveData_FloorIndActivator sav = new SaveData_FloorIndActivator();
        FloorIndependentActivator activator = GetComponent<FloorIndependentActivator>();
        sav.isActivated = activator.isCollected;
        sav.curFloor = activator.currentFloor.name;

        return Serialize<SaveData_FloorIndActivator>(sav);
    }

    public override void Load(string data)
    {
        SaveData_FloorIndActivator sav = Deserialize<SaveData_FloorIndActivator>(data);
        FloorIndependentActivator activator = GetComponent<FloorIndependentActivator>();
        activator.isCollected = sav.isActivated;
            
        if (StaticRoomBinding.GetInstance())
        {
            // The floor is searched for under the StaticRoomBinding instance's transform. If there
            // is no instance, or no child with that name, currentFloor is left unchanged.
            Transform floor = StaticRoomBinding.GetInstance().transform.Find(sav.curFloor);
            if (floor) activator.currentFloor = floor.gameObject;
        }
        
    }
}
