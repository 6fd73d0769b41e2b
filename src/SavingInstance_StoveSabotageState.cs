/*
 * Saves and restores whether the sibling WorldInteraction_GeneStove is rigged, stored as a single
 * boolean under the key isSabotaged.
 */
using UnityEngine;
using System.Runtime.Serialization;

[System.Serializable]
public class SaveData_StoveState : ISerializable
{
    public bool isSabotaged;

    public SaveData_StoveState(SerializationInfo info, StreamingContext context)
    {
        isSabotaged = (bool) info.GetValue("isSabotaged", typeof(bool));
    }

    public SaveData_StoveState() { }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("isSabotaged", isSabotaged);
    }
}

public class SavingInstance_StoveSabotageState : SavingInstance_Base
{
    public override string Save()
    {
        SaveData_StoveState saveData = new SaveData_StoveState();

        WorldInteraction_GeneStove stove = GetComponent<WorldInteraction_GeneStove>();

        // The stove's field stoveRigged maps to isSabotaged in the save data. Both names refer to
        // the same flag.
        saveData.isSabotaged = stove.stoveRigged;

        return Serialize(saveData);
    }

    public override void Load(string data)
    {
        SaveData_StoveState saveData = Deserialize<SaveData_StoveState>(data);

        WorldInteraction_GeneStove stove = GetComponent<WorldInteraction_GeneStove>();

        // Load writes the field directly without calling any stove method.
        stove.stoveRigged = saveData.isSabotaged;
    }
}
