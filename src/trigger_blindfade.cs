/*
 * On trigger, starts a blindfold fade, first handing over custom duration and middle-wait settings
 * for that one fade when the override is on.
 */
using UnityEngine;

public class Trigger_BlindFade : MonoBehaviour {
	
	public bool	useOverride = false;
	public float fadeEffectDuration = 1.0f;
	public float fadeMiddleWaitDuration = 0.5f;

	public void OnTrigger()
	{
		if (useOverride) {
			BlindfoldFadeSys.GetInstance().SetSettingsOverrideForNextFade(fadeEffectDuration, fadeMiddleWaitDuration);
		}

		BlindfoldFadeSys.GetInstance().StartFade(true);
	}

}
