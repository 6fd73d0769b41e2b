/*
 * Stores the name of the SetupManager's current setup and, on load, activates that setup again by
 * name.
 */
using UnityEngine;
using System.Runtime.Serialization;

[System.Serializable]
public class SaveData_SetupState : ISerializable
{
    public string currentSetup;

    public SaveData_SetupState(SerializationInfo info, StreamingContext context)
    {
        currentSetup = (string) info.GetValue("currentSetup", typeof(string));
    }

    public SaveData_SetupState() { }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("currentSetup", currentSetup);
    }
}

public class SavingInstance_SetupState : SavingInstance_Base
{
    public override string Save()
    {
        SaveData_SetupState saveData = new SaveData_SetupState();

        SetupManager setupManager = GetComponent<SetupManager>();

        // The setup is kept as its name string, so the same name must still be known to
        // SetupManager when a save is loaded.
        saveData.currentSetup = setupManager.currentSetup;

        return Serialize(saveData);
    }

    public override void Load(string data)
    {
        SaveData_SetupState saveData = Deserialize<SaveData_SetupState>(data);

        SetupManager setupManager = GetComponent<SetupManager>();

        // Load goes through ActivateSetup rather than assigning currentSetup, so the switch runs
        // through SetupManager's own method. The false second argument is passed as it stands.
        setupManager.ActivateSetup(saveData.currentSetup,false);
    }
}
