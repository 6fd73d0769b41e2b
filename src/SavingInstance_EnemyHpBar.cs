/*
 * Saves and restores the Health value of the object's HealthBarSys, which both methods expect to
 * be present.
 */
using UnityEngine;

public class SavingInstance_EnemyHpBar : SavingInstance_Base
{
    public override string Save()
    {
        SaveData_EnemyHpBar sav = new SaveData_EnemyHpBar();
        sav.health = GetComponent<HealthBarSys>().Health;

        return Serialize<SaveData_EnemyHpBar>(sav);
    }

    public override void Load(string data)
    {
        SaveData_EnemyHpBar sav = Deserialize<SaveData_EnemyHpBar>(data);
        GetComponent<HealthBarSys>().Health = sav.health;
    }
}
