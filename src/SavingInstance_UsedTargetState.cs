/*
 * Saves the used and itemused flags of a sibling Trigger_Inspect, plus the targetDescription of
 * its TargItem, and writes all three back on load. The description lives on a separate object
 * reached through TargItem, so that reference must be set both when saving and when loading.
 */
using UnityEngine;
using System.Runtime.Serialization;

[System.Serializable]
public class SaveData_UsedTargetState : ISerializable
{
    public bool isUsed;
    public bool itemused;
    public string targetDescription;

    public SaveData_UsedTargetState(SerializationInfo info, StreamingContext context)
    {
        isUsed = (bool) info.GetValue("isUsed", typeof(bool));
        itemused = (bool) info.GetValue("itemused", typeof(bool));
        targetDescription = (string) info.GetValue("targetDescription", typeof(string));
    }

    public SaveData_UsedTargetState() { }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("isUsed", isUsed);
        info.AddValue("itemused", itemused);
        info.AddValue("targetDescription", targetDescription);
    }
}

public class SavingInstance_UsedTargetState : SavingInstance_Base
{
    public override string Save()
    {
        SaveData_UsedTargetState saveData = new SaveData_UsedTargetState();

        Trigger_Inspect inspectTrigger = GetComponent<Trigger_Inspect>();

        saveData.isUsed = inspectTrigger.used;
        saveData.itemused = inspectTrigger.itemused;
        // Read through TargItem, so a changed description on that object is kept, not only the
        // trigger's own flags.
        saveData.targetDescription = inspectTrigger.TargItem.targetDescription;

        return Serialize(saveData);
    }

    public override void Load(string data)
    {
        SaveData_UsedTargetState saveData = Deserialize<SaveData_UsedTargetState>(data);

        Trigger_Inspect inspectTrigger = GetComponent<Trigger_Inspect>();

        inspectTrigger.used = saveData.isUsed;
        inspectTrigger.itemused = saveData.itemused;
        // Writes into whatever object TargItem points to at load time. If several triggers share
        // one TargItem, the last one loaded sets the description.
        inspectTrigger.TargItem.targetDescription = saveData.targetDescription;
    }
}
