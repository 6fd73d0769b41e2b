/*
 * Stores whether the TriggerMgr on this object is enabled, as one boolean, and restores that
 * enabled state on load.
 */
using UnityEngine;
using System.Runtime.Serialization;

[System.Serializable]
public class SaveData_TriggerActivation : ISerializable
{
    public bool isActivated;

    public SaveData_TriggerActivation(SerializationInfo info, StreamingContext context)
    {
        isActivated = (bool) info.GetValue("isActivated", typeof(bool));
    }

    public SaveData_TriggerActivation() { }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("isActivated", isActivated);
    }
}

public class SavingInstance_TriggerActivationStatus : SavingInstance_Base
{
    public override string Save()
    {
        SaveData_TriggerActivation saveData = new SaveData_TriggerActivation();
        // The TriggerMgr must be on this same GameObject, because enabled is read from the
        // component that GetComponent returns.
        saveData.isActivated = gameObject.GetComponent<TriggerMgr>().enabled;
        return Serialize(saveData);
    }

    public override void Load(string data)
    {
        SaveData_TriggerActivation saveData = Deserialize<SaveData_TriggerActivation>(data);
        // Only enabled is restored. The component's other fields keep their scene values.
        gameObject.GetComponent<TriggerMgr>().enabled = saveData.isActivated;
    }
}
