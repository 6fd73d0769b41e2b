/*
 * Holds an activation flag and a floor name under two named entries. Both are required when
 * reading.
 */
using System.Runtime.Serialization;
using UnityEngine;

[System.Serializable]
public class SaveData_FloorIndActivator : ISerializable
{
    public bool isActivated;
    /// <summary>
    /// Stores the floor's name, not a reference, so the floor can be found again by name when
    /// loading.
    /// </summary>
    public string curFloor;

    public SaveData_FloorIndActivator() { }

    public SaveData_FloorIndActivator(SerializationInfo info, StreamingContext context)
    {
        isActivated = (bool)info.GetValue("isActivated", typeof(bool));
        curFloor = (string)info.GetValue("curFloor", typeof(string));
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("isActivated", isActivated, typeof(bool));
        info.AddValue("curFloor", curFloor, typeof(string));

    }
}
