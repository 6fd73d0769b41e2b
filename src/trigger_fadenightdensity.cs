/*
 * On trigger, adds the amount to the night fader's current density, or sets it outright when not
 * relative.
 */
using UnityEngine;

public class Trigger_FadeNightDensity : MonoBehaviour {

	public NightFaderSys fadeSys;
	
	public float amount = 0.0f;
	public bool relative = true;

	public void OnTrigger()
	{
		if (fadeSys) {
			if (relative) {
				fadeSys.currentNightDensity  = fadeSys.currentNightDensity + amount;
			} else {
				fadeSys.currentNightDensity = amount;
			}
		}
	}

}
