using System.Runtime.Serialization;
using UnityEngine;

[System.Serializable]
public class SaveData_FloorState : ISerializable
{
    public string currentFloor;

    public SaveData_FloorState() { }

    public SaveData_FloorState(SerializationInfo info, StreamingContext context)
    {

        currentFloor = (string)info.GetValue("currentFloor", typeof(string));
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("currentFloor", currentFloor, typeof(string));
    }
}
