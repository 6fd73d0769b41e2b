/*
 * Saves and restores the enabled state of each MonoBehaviour in the saveComponents array, matching
 * saved flags to components by array position.
 */
using UnityEngine;

public class SavingInstance_ComponentActivations : SavingInstance_Base
{
    public MonoBehaviour[] saveComponents;

    public override string Save()
    {
        SaveData_ComActivs saveData = new SaveData_ComActivs();
        saveData.isActivated = new bool[saveComponents.Length];

        for (int i = 0; i < saveComponents.Length; i++)
        {
            // Empty slots keep false in the saved array.
            if (saveComponents[i])
            {
                saveData.isActivated[i] = saveComponents[i].enabled;
            }
        }

        return Serialize<SaveData_ComActivs>(saveData);
    }

    public override void Load(string data)
    {
        SaveData_ComActivs saveData = Deserialize<SaveData_ComActivs>(data);
        // Only the shorter of the two lengths is applied. With five components and three saved
        // flags, components 3 and 4 keep their current state.
        for (int i = 0; i < Mathf.Min(saveComponents.Length, saveData.isActivated.Length); i++)
        {
            if (saveComponents[i])
            {
                saveComponents[i].enabled = saveData.isActivated[i];
            }
        }
    }
}
