/*
 * Overwrites the day/night manager's state with the chosen one every frame.
 */
using UnityEngine;

public class ForceDayState : MonoBehaviour {
	public DaynightMgr.DayState state;

	void Update () {
		if (DaynightMgr.GetInstance())
		{
			DaynightMgr.GetInstance().currentState = state;
		}
	}
}
