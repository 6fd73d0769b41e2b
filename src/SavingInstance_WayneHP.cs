/*
 * Saves and restores the health float of the Combustion_Trg_Wayne on this object, stored under the
 * key health.
 */
using UnityEngine;
using System.Runtime.Serialization;

[System.Serializable]
public class SaveData_WayneHP : ISerializable
{
    public float health;

    public SaveData_WayneHP(SerializationInfo info, StreamingContext context)
    {
        health = (float)info.GetValue("health", typeof(float));
    }

    public SaveData_WayneHP() { }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("health", health);
    }
}

public class SavingInstance_WayneHP : SavingInstance_Base
{
    public override string Save()
    {
        SaveData_WayneHP saveData = new SaveData_WayneHP();
        // The float is saved as it is, with no clamping or rounding, so a fractional value
        // survives the round trip.
        saveData.health = GetComponent<Combustion_Trg_Wayne>().health;
        return Serialize(saveData);
    }

    public override void Load(string data)
    {
        SaveData_WayneHP saveData = Deserialize<SaveData_WayneHP>(data);
        // Overwrites health directly. Unlike the SpawnBullets health, this class has no
        // HandleNoData default.
        GetComponent<Combustion_Trg_Wayne>().health = saveData.health;
    }
}
