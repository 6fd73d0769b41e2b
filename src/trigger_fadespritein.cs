/*
 * Fades the sprite's alpha from zero to one over the duration in stepped increments once
 * triggered.
 */
using UnityEngine;

public class Trigger_FadeSpriteIn : MonoBehaviour {

	public float duration = 4.0f;
	public int chopper = 4;
	bool isRunning = false;

	float startTime;

	SpriteRenderer sren;

	public void OnTrigger()
	{
		isRunning = true;
		startTime = Time.time;
		if (!sren) {
			sren = GetComponent<SpriteRenderer>();
		}
		// Starts fully transparent so the fade always begins from zero.
		sren.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
	}

	void Update()
	{
		if (!sren) {
			sren = GetComponent<SpriteRenderer>();
		}

		if (isRunning && sren) {
			float diff = Mathf.Min(Time.time - startTime, duration);
			float percent = diff/duration;
			// chopper sets the step count: with 4, alpha snaps to 0, 0.25, 0.5, 0.75 and then 1.
			percent = Mathf.Round(percent * chopper)/chopper;
			
			// Only exact completion stops it, since the elapsed time is capped at the duration.
			if (percent >= 1.0f) {
				isRunning = false;
			}

			sren.color = new Color(1.0f, 1.0f, 1.0f, percent);
		}
	}
}
