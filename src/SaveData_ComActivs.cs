/*
 * Stores an array of enabled flags as a count followed by one isActivated_i entry per element, and
 * rebuilds an array of that length on load. Example: three flags write isActivatedCount 3, then
 * isActivated_0 to isActivated_2.
 */
using System.Runtime.Serialization;
using UnityEngine;

[System.Serializable]
public class SaveData_ComActivs : ISerializable
{
    public bool[] isActivated;

    public SaveData_ComActivs() { }

    public SaveData_ComActivs(SerializationInfo info, StreamingContext context)
    {
        isActivated = new bool[(int)info.GetValue("isActivatedCount", typeof(int))];
        for (int i = 0; i < isActivated.Length; ++i)
        {
            isActivated[i] = (bool)info.GetValue("isActivated_" + i, typeof(bool));
        }
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("isActivatedCount", isActivated.Length, typeof(int));
        for (int i = 0; i < isActivated.Length; ++i)
        {
            info.AddValue("isActivated_" + i, isActivated[i], typeof(bool));
        }

    }
}
