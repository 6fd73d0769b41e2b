/*
 * Carries the terrenceHealth float of a sibling SpawnBullets component through save data.
 * HandleNoData sets it to 100 instead.
 */
using UnityEngine;
using System.Runtime.Serialization;

[System.Serializable]
public class SaveData_HealthAmount : ISerializable
{
    public float healthamount;

    public SaveData_HealthAmount(SerializationInfo info, StreamingContext context)
    {
        // The key healthamount must match the one written in GetObjectData. A missing key makes
        // GetValue throw.
        healthamount = (float)info.GetValue("healthamount", typeof(float));
    }

    public SaveData_HealthAmount() { }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("healthamount", healthamount);
    }
}

public class SavingInstance_SpawnBulletsHealth : SavingInstance_Base
{
    public override string Save()
    {
        SaveData_HealthAmount saveData = new SaveData_HealthAmount();

        saveData.healthamount = transform.GetComponent<SpawnBullets>().terrenceHealth;

        return Serialize(saveData);
    }

    public override void Load(string data)
    {
        SaveData_HealthAmount saveData = Deserialize<SaveData_HealthAmount>(data);

        transform.GetComponent<SpawnBullets>().terrenceHealth = saveData.healthamount;
    }

    public override void HandleNoData()
    {
        // With no saved value, health is set to a fixed 100 rather than left at whatever the
        // component currently holds.
        transform.GetComponent<SpawnBullets>().terrenceHealth = 100;
    }
}
