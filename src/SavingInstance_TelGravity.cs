/*
 * Keeps the gravityActivated flag of a sibling TelekinesisGravity across saves, stored as one
 * boolean under the key isGravityAffected.
 */
using UnityEngine;
using System.Runtime.Serialization;

[System.Serializable]
public class SaveData_TelGravity : ISerializable
{
    public bool isGravityAffected;

    public SaveData_TelGravity(SerializationInfo info, StreamingContext context)
    {
        isGravityAffected = (bool) info.GetValue("isGravityAffected", typeof(bool));
    }

    public SaveData_TelGravity() { }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("isGravityAffected", isGravityAffected);
    }
}

public class SavingInstance_TelGravity : SavingInstance_Base
{
    public override string Save()
    {
        SaveData_TelGravity saveData = new SaveData_TelGravity();

        TelekinesisGravity gravity = GetComponent<TelekinesisGravity>();

        // Only the flag is captured. The object's position, velocity and any physics state are not
        // part of this save data.
        saveData.isGravityAffected = gravity.gravityActivated;

        return Serialize(saveData);
    }

    public override void Load(string data)
    {
        SaveData_TelGravity saveData = Deserialize<SaveData_TelGravity>(data);

        TelekinesisGravity gravity = GetComponent<TelekinesisGravity>();

        // The flag is set directly on the component. No TelekinesisGravity method is called as
        // part of loading.
        gravity.gravityActivated = saveData.isGravityAffected;
    }
}
