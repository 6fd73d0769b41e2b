/*
 * On trigger, deactivates itself and plays a video whose end callback activates the next setup;
 * without a video player nothing further happens.
 */
using UnityEngine;

public class Trigger_EndLevel017 : MonoBehaviour {

	public string killVid;
	public string nextLevel = "Setup018";

	public void CutsceneEnd()
	{
		SetupManager.GetInstance().ActivateSetup(nextLevel);
	}

	public void OnTrigger()
	{
		gameObject.SetActive(false);

		if (FullMotionVideo.GetInstance()) {
			FullMotionVideo.GetInstance().PlaySequence(killVid, CutsceneEnd);
		}
	}
}
