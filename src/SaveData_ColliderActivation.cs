/*
 * Holds one activation flag under a single named entry. The reading constructor requires that
 * entry and throws SerializationException when it is absent.
 */
using System.Runtime.Serialization;
using UnityEngine;

[System.Serializable]
public class SaveData_ColliderActivation : ISerializable
{
    public bool isActivated;

    public SaveData_ColliderActivation() { }

    public SaveData_ColliderActivation(SerializationInfo info, StreamingContext context)
    {
        isActivated = (bool)info.GetValue("isActivated", typeof(bool));
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("isActivated", isActivated, typeof(bool));
    }
}
