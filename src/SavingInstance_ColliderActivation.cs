/*
 * Saves and restores whether the object's Collider2D is enabled. Both methods expect a Collider2D
 * on the same object.
 */
using UnityEngine;

public class SavingInstance_ColliderActivation : SavingInstance_Base
{

    public override string Save()
    {
        SaveData_ColliderActivation sav = new SaveData_ColliderActivation();
        sav.isActivated = GetComponent<Collider2D>().enabled;

        return Serialize<SaveData_ColliderActivation>(sav);
    }

    public override void Load(string data)
    {
        SaveData_ColliderActivation sav = Deserialize<SaveData_ColliderActivation>(data);
        GetComponent<Collider2D>().enabled = sav.isActivated;
    }
}
