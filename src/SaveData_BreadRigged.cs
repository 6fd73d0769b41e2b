/*
 * Holds a single flag, under the field name isPoisoned, in one named entry. The reading
 * constructor requires that entry and throws SerializationException when it is missing.
 */
using System.Runtime.Serialization;
using UnityEngine;

[System.Serializable]
public class SaveData_BreadRigged : ISerializable
{
    public bool isPoisoned;

    public SaveData_BreadRigged() { }

    public SaveData_BreadRigged(SerializationInfo info, StreamingContext context)
    {
        isPoisoned = (bool)info.GetValue("isPoisoned", typeof(bool));    }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("isPoisoned", isPoisoned, typeof(bool));

    }
}
