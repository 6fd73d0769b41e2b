/*
 * Holds an upright flag under one named entry. The reading constructor requires it and throws
 * SerializationException when it is missing.
 */
using System.Runtime.Serialization;
using UnityEngine;

[System.Serializable]
public class SaveData_CrossState : ISerializable
{
    public bool isUpright;

    public SaveData_CrossState() { }

    public SaveData_CrossState(SerializationInfo info, StreamingContext context)
    {
        isUpright = (bool)info.GetValue("isUpright", typeof(bool));
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("isUpright", isUpright, typeof(bool));
    }
}
