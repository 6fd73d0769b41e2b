/*
 * Writes no data of its own. On load it clears a sibling SpotOnSight's detection state if that
 * component exists.
 */
using UnityEngine;

public class SavingInstance_SpotOnSightReset : SavingInstance_Base
{
    public override string Save()
    {
        return string.Empty;
    }

    public override void Load(string data)
    {
        SpotOnSight spotOnSight = GetComponent<SpotOnSight>();

        if (spotOnSight)
        {
            spotOnSight.hasDetected = false;
            spotOnSight.lastDetect = float.NegativeInfinity;
        }
    }
}
