/*
 * Holds a float health value under one named entry. The reading constructor requires it and throws
 * SerializationException otherwise.
 */
using System.Runtime.Serialization;
using UnityEngine;

[System.Serializable]
public class SaveData_EnemyHpBar : ISerializable
{
    public float health;

    public SaveData_EnemyHpBar() { }

    public SaveData_EnemyHpBar(SerializationInfo info, StreamingContext context)
    {
        health = (float)info.GetValue("health", typeof(float));
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("health", health, typeof(float));

    }
}
