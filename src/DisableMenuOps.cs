/*
 * Tracks enabled instances in one shared dictionary keyed by instance ID; menu operations count as
 * disabled while at least one instance is enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class DisableMenuOps : MonoBehaviour {
    static Dictionary<int, DisableMenuOps> activeList = new Dictionary<int, DisableMenuOps>();
    public static bool AreMenuOpsDisabled()
    {
        return DisableMenuOps.activeList.Count > 0;
    }
    void OnEnable()
    {
        DisableMenuOps.activeList.Add(this.GetInstanceID(), this);
    }
    void OnDisable()
    {
        DisableMenuOps.activeList.Remove(this.GetInstanceID());
    }
}
