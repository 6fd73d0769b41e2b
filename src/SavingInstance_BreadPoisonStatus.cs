/*
 * Copies the isPoisoned flag of the object's ItemTrigger_BreadPoisoning into a
 * SaveData_BreadPoison record and back. Both methods expect that component to be present.
 */
using UnityEngine;

public class SavingInstance_BreadPoisonStatus : SavingInstance_Base
{
    public override string Save()
    {
        SaveData_BreadPoison sav = new SaveData_BreadPoison();
        sav.isPoisoned = GetComponent<ItemTrigger_BreadPoisoning>().isPoisoned;

        return Serialize<SaveData_BreadPoison>(sav);
    }

    public override void Load(string data)
    {
        SaveData_BreadPoison sav = Deserialize<SaveData_BreadPoison>(data);
        GetComponent<ItemTrigger_BreadPoisoning>().isPoisoned = sav.isPoisoned;
    }
}
