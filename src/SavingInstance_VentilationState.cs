/*
 * Carries the isChecking flag of a sibling WorldInteraction_TurnOffVentilation through save data,
 * under a key with the same name.
 */
using UnityEngine;
using System.Runtime.Serialization;

[System.Serializable]
public class SaveData_VentilationState : ISerializable
{
    public bool isChecking;

    public SaveData_VentilationState(SerializationInfo info, StreamingContext context)
    {
        isChecking = (bool) info.GetValue("isChecking", typeof(bool));
    }

    public SaveData_VentilationState() { }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("isChecking", isChecking);
    }
}

public class SavingInstance_VentilationState : SavingInstance_Base
{
    public override string Save()
    {
        SaveData_VentilationState saveData = new SaveData_VentilationState();

        WorldInteraction_TurnOffVentilation ventilation = GetComponent<WorldInteraction_TurnOffVentilation>();

        // Only isChecking is captured. Nothing else about the ventilation interaction goes into
        // the save.
        saveData.isChecking = ventilation.isChecking;

        return Serialize(saveData);
    }

    public override void Load(string data)
    {
        SaveData_VentilationState saveData = Deserialize<SaveData_VentilationState>(data);

        WorldInteraction_TurnOffVentilation ventilation = GetComponent<WorldInteraction_TurnOffVentilation>();

        // Assigned directly, so no method of the ventilation component runs during load.
        ventilation.isChecking = saveData.isChecking;
    }
}
