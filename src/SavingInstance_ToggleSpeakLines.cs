/*
 * Stores the firstActive flag of a sibling WorldInteraction_ToggleSpeakLines as a single boolean
 * under the generic key state.
 */
using UnityEngine;
using System.Runtime.Serialization;

[System.Serializable]
public class SaveData_ToggleLineState : ISerializable
{
    public bool state;

    public SaveData_ToggleLineState(SerializationInfo info, StreamingContext context)
    {
        state = (bool) info.GetValue("state", typeof(bool));
    }

    public SaveData_ToggleLineState() { }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        // The key string state must stay the same here and in the constructor, or existing saves
        // cannot be read back.
        info.AddValue("state", state);
    }
}

public class SavingInstance_ToggleLineState : SavingInstance_Base
{
    public override string Save()
    {
        SaveData_ToggleLineState saveData = new SaveData_ToggleLineState();

        WorldInteraction_ToggleSpeakLines toggleComponent = GetComponent<WorldInteraction_ToggleSpeakLines>();

        // firstActive is the only toggle field carried. Load writes it back unchanged, with no
        // method call on the component.
        saveData.state = toggleComponent.firstActive;

        return Serialize(saveData);
    }

    public override void Load(string data)
    {
        SaveData_ToggleLineState saveData = Deserialize<SaveData_ToggleLineState>(data);

        WorldInteraction_ToggleSpeakLines toggleComponent = GetComponent<WorldInteraction_ToggleSpeakLines>();

        toggleComponent.firstActive = saveData.state;
    }
}
