/*
 * Stores whether the sibling MindCon_Trg_Will is weakminded and writes that flag back on load,
 * using the key isWeak.
 */
using UnityEngine;
using System.Runtime.Serialization;

[System.Serializable]
public class SaveData_WillMCweakState : ISerializable
{
    public bool isWeak;

    public SaveData_WillMCweakState(SerializationInfo info, StreamingContext context)
    {
        isWeak = (bool) info.GetValue("isWeak", typeof(bool));
    }

    public SaveData_WillMCweakState() { }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("isWeak", isWeak);
    }
}

public class SavingInstance_WillMCweakState : SavingInstance_Base
{
    public override string Save()
    {
        SaveData_WillMCweakState saveData = new SaveData_WillMCweakState();

        MindCon_Trg_Will mindConWill = GetComponent<MindCon_Trg_Will>();

        // The component field is named weakminded, while the save field and key are isWeak. Both
        // names refer to the same flag.
        saveData.isWeak = mindConWill.weakminded;

        return Serialize(saveData);
    }

    public override void Load(string data)
    {
        SaveData_WillMCweakState saveData = Deserialize<SaveData_WillMCweakState>(data);

        MindCon_Trg_Will mindConWill = GetComponent<MindCon_Trg_Will>();

        // Assigned directly, so loading does nothing to MindCon_Trg_Will beyond setting this
        // field.
        mindConWill.weakminded = saveData.isWeak;
    }
}
