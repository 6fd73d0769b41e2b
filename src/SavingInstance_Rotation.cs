/*
 * Saves and restores an object's local rotation, which is relative to its parent, as four
 * quaternion components under separate keys.
 */
using UnityEngine;
using System.Runtime.Serialization;

[System.Serializable]
public class SaveData_Rotation : ISerializable
{
    public Quaternion rot;

    public SaveData_Rotation(SerializationInfo info, StreamingContext context)
    {
        // Each component is read by name, so key order in the stream does not matter, but a
        // missing key makes GetValue throw.
        rot.x = (float) info.GetValue("rot_x", typeof(float));
        rot.y = (float) info.GetValue("rot_y", typeof(float));
        rot.z = (float) info.GetValue("rot_z", typeof(float));
        rot.w = (float) info.GetValue("rot_w", typeof(float));
    }

    public SaveData_Rotation() {}

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("rot_x", rot.x);
        info.AddValue("rot_y", rot.y);
        info.AddValue("rot_z", rot.z);
        info.AddValue("rot_w", rot.w);
    }
}

public class SavingInstance_Rotation : SavingInstance_Base
{
    public override string Save()
    {
        SaveData_Rotation saveData = new SaveData_Rotation();
        // Because this is localRotation and not world rotation, a reloaded object keeps its
        // orientation relative to whatever parent it has at load time.
        saveData.rot = transform.localRotation;

        return Serialize(saveData);
    }

    public override void Load(string data)
    {
        SaveData_Rotation saveData = Deserialize<SaveData_Rotation>(data);

        transform.localRotation = saveData.rot;
    }
}
