/*
 * When triggered, activates the setup named nextLevel, unless checkGameover is set and the
 * game-over menu is open.
 */
using UnityEngine;

public class Trigger_ActivateSetup : MonoBehaviour
{

	public bool checkGameover;

	public string nextLevel = string.Empty;

	public void OnTrigger()
	{
		if (this.checkGameover && GameOverMgr.GetInstance() && GameOverMgr.GetInstance().IsMenuOpen())
		{
			return;
		}
		SetupManager.GetInstance().ActivateSetup(this.nextLevel);
	}
}
