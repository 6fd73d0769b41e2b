/*
 * Holds a day state as a plain int under one named entry. The entry is required when reading.
 */
using System.Runtime.Serialization;
using UnityEngine;

[System.Serializable]
public class SaveData_Daystate : ISerializable
{
    public int state;

    public SaveData_Daystate() { }

    public SaveData_Daystate(SerializationInfo info, StreamingContext context)
    {
        state = (int)info.GetValue("state", typeof(int));
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("state", state, typeof(int));
    }
}
