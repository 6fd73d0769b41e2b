/*
 * Holds a single float timer under one named entry. The reading constructor throws
 * SerializationException when that entry is missing.
 */
using System.Runtime.Serialization;
using UnityEngine;

[System.Serializable]
public class SaveData_DelayedGameOverState : ISerializable
{
    public float timer;

    public SaveData_DelayedGameOverState() { }

    public SaveData_DelayedGameOverState(SerializationInfo info, StreamingContext context)
    {
        timer = (float)info.GetValue("timer", typeof(float));
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("timer", timer, typeof(float));
    }

}
