/*
 * On trigger, flags game over on the manager when one exists.
 */
using UnityEngine;

public class Trigger_GameOver : MonoBehaviour {

	public void OnTrigger()
	{
		if (GameOverMgr.GetInstance()) {
			GameOverMgr.GetInstance().gameOverTriggered = true;
		}
	}
}
