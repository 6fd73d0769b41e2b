/*
 * On trigger, flags game over only when the assigned rotate-cross trigger is still upright.
 */
using UnityEngine;

public class Trigger_GameOverIfCrossNotDisabled : MonoBehaviour {

	public Trigger_RotateCross cross = null;

	public void OnTrigger()
	{
		if (!cross) {
			return;
		}

		if (cross.isUpright) {
			if (GameOverMgr.GetInstance()) {
				GameOverMgr.GetInstance().gameOverTriggered = true;
			}
		}
	}
}
