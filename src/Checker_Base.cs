using UnityEngine;

/// <summary>
/// Gate condition on a TriggerMgr's object: the zone fires only if every Checker_Base there allows.
/// </summary>
public abstract class Checker_Base : MonoBehaviour {
	public abstract bool CheckAllowed();
}
