/*
 * On trigger, records a stair-cycling stat for this stair index, but only while the player uses
 * the tricycle.
 */
using UnityEngine;

public class Trigger_CycleFloorStat : MonoBehaviour {

	public int stairIndex = 0;

	public void OnTrigger()
	{
		if (Movement.GetInstance()) {
		  if (! Movement.GetInstance().isUsingTricycle) {
			return;
		  }
		} else {
			return;
		}

		if (JournalMgr.GetInstance())	{
			JournalMgr.GetInstance().stats.AddStairCycling(stairIndex);
		}
	}
}
