using UnityEngine;

/// <summary>
/// Trigger for changing the colors of the world (for instantaneous changes in colors)
/// </summary>
public class Trigger_SetDayColor : MonoBehaviour {

	public DaynightMgr.DayState dayState;

	public void OnTrigger() {
		// Does nothing when no day/night manager exists.
		if (DaynightMgr.GetInstance())
			DaynightMgr.GetInstance().SetDayState(dayState);
	}
}
