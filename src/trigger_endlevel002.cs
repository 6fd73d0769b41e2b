/*
 * On trigger, always activates the named next setup.
 */
using UnityEngine;

public class Trigger_EndLevel002 : MonoBehaviour {
	public string nextLevel = "Setup003";

	public void OnTrigger ()
	{
		SetupManager.GetInstance().ActivateSetup(nextLevel);
	}
}
