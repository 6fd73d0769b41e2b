/*
 * Saves and restores the durationLeft value of the object's Trigger_DelayedGameOver, which both
 * methods expect to be present.
 */
using UnityEngine;

public class SavingInstance_DelayedGameOverState : SavingInstance_Base
{

    public override string Save()
    {
        SaveData_DelayedGameOverState sav = new SaveData_DelayedGameOverState();
        sav.timer = GetComponent<Trigger_DelayedGameOver>().durationLeft;

        return Serialize<SaveData_DelayedGameOverState>(sav);
    }

    public override void Load(string data)
    {
        SaveData_DelayedGameOverState sav = Deserialize<SaveData_DelayedGameOverState>(data);
        GetComponent<Trigger_DelayedGameOver>().durationLeft = sav.timer;

    }
}
