using UnityEngine;
using System.Runtime.Serialization;

/// <summary>
/// Serialized by hand through ISerializable so Vector3, which is not marked serializable, is stored
/// as three named floats.
/// </summary>
[System.Serializable]
public class SaveData_RespawnPos : ISerializable
{
    public Vector3 pos;
    public string curFloor;

    /// <summary>
    /// Keys must match GetObjectData exactly; a missing key makes GetValue throw and the load
    /// fails.
    /// </summary>
    public SaveData_RespawnPos(SerializationInfo info, StreamingContext context)
    {
        pos.x = (float) info.GetValue("pos_x", typeof(float));
        pos.y = (float) info.GetValue("pos_y", typeof(float));
        pos.z = (float) info.GetValue("pos_z", typeof(float));

        curFloor = (string) info.GetValue("curFloor", typeof(string));
    }

    public SaveData_RespawnPos() { }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("pos_x", pos.x);
        info.AddValue("pos_y", pos.y);
        info.AddValue("pos_z", pos.z);
        info.AddValue("curFloor", curFloor);
    }
}

public class SavingInstance_RespawnPos : SavingInstance_Base
{
    public override string Save()
    {
        SaveData_RespawnPos saveData = new SaveData_RespawnPos();

        ObjectRespawn respawn = GetComponent<ObjectRespawn>();

        // Stores the respawn origin rather than the current transform position.
        saveData.pos = respawn.origPos;
        saveData.curFloor = respawn.curFloor;

        return Serialize(saveData);
    }

    public override void Load(string data)
    {
        SaveData_RespawnPos saveData = Deserialize<SaveData_RespawnPos>(data);

        ObjectRespawn respawn = GetComponent<ObjectRespawn>();

        respawn.origPos = saveData.pos;
        respawn.curFloor = saveData.curFloor;
        // Marks setup done so the restored origin is kept instead of being set up again.
        respawn.hasSetup = true;
    }
}
