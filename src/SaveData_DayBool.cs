/*
 * Holds a first-day flag under one named entry. The reading constructor throws
 * SerializationException when that entry is missing.
 */
using System.Runtime.Serialization;
using UnityEngine;

[System.Serializable]
public class SaveData_DayBool : ISerializable
{
    public bool isFirstDay;

    public SaveData_DayBool() { }

    public SaveData_DayBool(SerializationInfo info, StreamingContext context)
    {
        isFirstDay = (bool)info.GetValue("isFirstDay", typeof(bool));
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("isFirstDay", isFirstDay, typeof(bool));
    }
}
