/*
 * Keeps the hasFlashed flag of a sibling VictimFlasherSys across saves. The data field and the key
 * use the same name.
 */
using UnityEngine;
using System.Runtime.Serialization;

[System.Serializable]
public class SaveData_VictimFlasherState : ISerializable
{
    public bool hasFlashed;

    public SaveData_VictimFlasherState(SerializationInfo info, StreamingContext context)
    {
        hasFlashed = (bool)info.GetValue("hasFlashed", typeof(bool));
    }

    public SaveData_VictimFlasherState() { }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("hasFlashed", hasFlashed);
    }
}

public class SavingInstance_VictimFlasherState : SavingInstance_Base
{
    public override string Save()
    {
        SaveData_VictimFlasherState saveData = new SaveData_VictimFlasherState();

        VictimFlasherSys flasher = GetComponent<VictimFlasherSys>();

        // Read straight from the component's public field, so Save records the flag as it stands
        // at that moment.
        saveData.hasFlashed = flasher.hasFlashed;

        return Serialize(saveData);
    }

    public override void Load(string data)
    {
        SaveData_VictimFlasherState saveData = Deserialize<SaveData_VictimFlasherState>(data);

        VictimFlasherSys flasher = GetComponent<VictimFlasherSys>();

        // Set directly without calling any VictimFlasherSys method. GetComponent must find the
        // component for this assignment to work.
        flasher.hasFlashed = saveData.hasFlashed;
    }
}
