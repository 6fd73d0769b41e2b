/*
 * Saves and restores the isFirstDay flag of the object's ch5_ObjectSwap. If the component is
 * missing, Save writes false and Load changes nothing.
 */
using UnityEngine;

public class SavingInstance_DayBool : SavingInstance_Base
{
    public override string Save()
    {
        SaveData_DayBool sav = new SaveData_DayBool();
        ch5_ObjectSwap ch = GetComponent<ch5_ObjectSwap>();

        if (ch)
        {
            sav.isFirstDay = ch.isFirstDay;
        }

        return Serialize<SaveData_DayBool>(sav);
    }

    public override void Load(string data)
    {
        SaveData_DayBool sav = Deserialize<SaveData_DayBool>(data);
        ch5_ObjectSwap ch = GetComponent<ch5_ObjectSwap>();

        if(ch)
        {
            ch.isFirstDay = sav.isFirstDay;
            // OnEnable is called directly after the flag is set, so the component reruns its
            // enable logic with the restored value.
            ch.OnEnable();
        }

    }
}
