using UnityEngine;


/// <summary>
/// Saves and restores the _start time and _running flag of the object's Confu_Trg_DelayedAlert. The
/// start value is stored as it is, not relative to the moment of saving. If the component is
/// missing, Save writes 0 and false and Load changes nothing.
/// </summary>
public class SavingInstance_DelayedAlertState : SavingInstance_Base
{
    public override string Save()
    {
        SaveData_DelayedAlertState sav = new SaveData_DelayedAlertState();
        Confu_Trg_DelayedAlert con = GetComponent<Confu_Trg_DelayedAlert>();

        if (con)
        {
            sav.time = con._start;
            sav.running = con._running;
        }

        return Serialize<SaveData_DelayedAlertState>(sav);

    }

    public override void Load(string data)
    {
        SaveData_DelayedAlertState sav = Deserialize<SaveData_DelayedAlertState>(data);
        Confu_Trg_DelayedAlert con = GetComponent<Confu_Trg_DelayedAlert>();

        if (con)
        {
            con._start = sav.time;
            con._running = sav.running;
        }
    }
}
