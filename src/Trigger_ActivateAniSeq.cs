/*
 * When triggered, launches the assigned animation sequence if one is set.
 */
using UnityEngine;

public class Trigger_ActivateAniSeq : MonoBehaviour
{

	public AnimationSequencerSys aniSys;

	public void OnTrigger()
	{
		if (this.aniSys)
		{
			this.aniSys.Launch();
		}
	}
}
