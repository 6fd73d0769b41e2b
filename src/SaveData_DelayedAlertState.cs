/*
 * Holds a float time and a running flag under two named entries. Both are required by the reading
 * constructor, which throws SerializationException if either is missing.
 */
using System.Runtime.Serialization;
using UnityEngine;

[System.Serializable]
public class SaveData_DelayedAlertState : ISerializable
{
    public float time;
    public bool running;

    public SaveData_DelayedAlertState() { }

    public SaveData_DelayedAlertState(SerializationInfo info, StreamingContext context)
    {
        time = (float)info.GetValue("time", typeof(float));
        running = (bool)info.GetValue("running", typeof(bool));
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("time", time, typeof(float));
        info.AddValue("running", running, typeof(bool));
    }
}
