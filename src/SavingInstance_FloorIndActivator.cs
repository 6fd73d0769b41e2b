using UnityEngine;

public class SavingInstance_FloorIndActivator : SavingInstance_Base
{
    public override string Save()
    {
        SaveData_FloorIndActivator sav = new SaveData_FloorIndActivator();
        FloorIndependentActivator flo = GetComponent<FloorIndependentActivator>();
        sav.isActivated = flo.isCollected;
        sav.curFloor = flo.currentFloor.name;

        return Serialize<SaveData_FloorIndActivator>(sav);
    }

    public override void Load(string data)
    {
        SaveData_FloorIndActivator sav = Deserialize<SaveData_FloorIndActivator>(data);
        FloorIndependentActivator flo = GetComponent<FloorIndependentActivator>();
        flo.isCollected = sav.isActivated;
            
        if (StaticRoomBinding.GetInstance())
        {
            Transform tra = StaticRoomBinding.GetInstance().transform.Find(sav.curFloor);
            if (tra) flo.currentFloor = tra.gameObject;
        }
        
    }
}
