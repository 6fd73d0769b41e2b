/*
 * Stores whether the AssignRouteWhenItemsAreDown component on the same object is enabled, as one
 * boolean under the key active.
 */
using System.Runtime.Serialization;

[System.Serializable]
public class SaveData_RouteAssignItemsDownActTrig : ISerializable
{
    public bool active;

    public SaveData_RouteAssignItemsDownActTrig(SerializationInfo info, StreamingContext context)
    {
        active = (bool) info.GetValue("active", typeof(bool));
    }

    public SaveData_RouteAssignItemsDownActTrig() {}

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("active", active);
    }
}

public class SavingInstance_RouteAssignItemsDownActTrig : SavingInstance_Base
{
    public override string Save()
    {
        SaveData_RouteAssignItemsDownActTrig saveData = new SaveData_RouteAssignItemsDownActTrig();
        // Only the component's enabled flag is captured. None of its other fields reach the save
        // data.
        saveData.active = GetComponent<AssignRouteWhenItemsAreDown>().enabled;
        return Serialize(saveData);
    }

    public override void Load(string data)
    {
        SaveData_RouteAssignItemsDownActTrig saveData = Deserialize<SaveData_RouteAssignItemsDownActTrig>(data);
        // Setting enabled turns that component's Unity update callbacks on or off, matching the
        // state at save time.
        GetComponent<AssignRouteWhenItemsAreDown>().enabled = saveData.active;
    }
}
