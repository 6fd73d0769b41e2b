/*
 * Saves and restores the isRigged flag of the object's WorldInteraction_KillByBread, carrying it
 * in SaveData_BreadRigged's isPoisoned field. Both methods expect the component to be present.
 */
using UnityEngine;

public class SavingInstance_BreadRiggedState : SavingInstance_Base
{
    public override string Save()
    {
        SaveData_BreadRigged sav = new SaveData_BreadRigged();
        sav.isPoisoned = GetComponent<WorldInteraction_KillByBread>().isRigged;

        return Serialize<SaveData_BreadRigged>(sav);
    }

    public override void Load(string data)
    {
        SaveData_BreadRigged sav = Deserialize<SaveData_BreadRigged>(data);
        GetComponent<WorldInteraction_KillByBread>().isRigged = sav.isPoisoned;
    }
}
