/*
 * Stores the weakMind flag of a sibling MindCon_Trg_JovitaSuicide as one boolean under the key
 * wmind.
 */
using UnityEngine;
using System.Runtime.Serialization;

[System.Serializable]
public class SaveData_WeakMindState : ISerializable
{
    public bool wmind;

    public SaveData_WeakMindState(SerializationInfo info, StreamingContext context)
    {
        wmind = (bool)info.GetValue("wmind", typeof(bool));
    }

    public SaveData_WeakMindState() { }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        // wmind is the key both here and in the constructor. Changing one without the other makes
        // old saves fail to load.
        info.AddValue("wmind", wmind);
    }
}

public class SavingInstance_WeakMindState : SavingInstance_Base
{
    public override string Save()
    {
        SaveData_WeakMindState saveData = new SaveData_WeakMindState();

        saveData.wmind = GetComponent<MindCon_Trg_JovitaSuicide>().weakMind;

        return Serialize(saveData);
    }

    public override void Load(string data)
    {
        SaveData_WeakMindState saveData = Deserialize<SaveData_WeakMindState>(data);

        MindCon_Trg_JovitaSuicide mindConTrig = GetComponent<MindCon_Trg_JovitaSuicide>();

        // Written directly to the component field. No trigger method runs on load.
        mindConTrig.weakMind = saveData.wmind;
    }
}
