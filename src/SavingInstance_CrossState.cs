/*
 * Saves and restores whether the object's Trigger_RotateCross is upright, calling its Init before
 * reading or setting the flag. Load skips when the component is missing, while Save expects it to
 * be there.
 */
using UnityEngine;

public class SavingInstance_CrossState : SavingInstance_Base
{
    public override string Save()
    {
        SaveData_CrossState sav = new SaveData_CrossState();
        Trigger_RotateCross cross = GetComponent<Trigger_RotateCross>();
        cross.Init();
        sav.isUpright = cross.isUpright;

        return Serialize<SaveData_CrossState>(sav);
    }

    public override void Load(string data)
    {
        SaveData_CrossState sav = Deserialize<SaveData_CrossState>(data);
        Trigger_RotateCross cross = GetComponent<Trigger_RotateCross>();

        if (cross)
        {
            cross.Init();
            cross.SetUpright(sav.isUpright);
        }
    }
}
