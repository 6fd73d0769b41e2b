/*
 * Saves DaynightMgr's current day state as its int value and casts it back to DaynightMgr.DayState
 * on load.
 */
using UnityEngine;

public class SavingInstance_Daystate : SavingInstance_Base
{
    public override string Save()
    {
        SaveData_Daystate sav = new SaveData_Daystate();
        sav.state = (int)GetComponent<DaynightMgr>().currentState;

        return Serialize<SaveData_Daystate>(sav);
    }

    public override void Load(string data)
    {
        SaveData_Daystate sav = Deserialize<SaveData_Daystate>(data);
        GetComponent<DaynightMgr>().currentState = (DaynightMgr.DayState)sav.state;
    }
}
