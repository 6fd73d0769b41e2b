/*
 * Dims the flashlight sprite to a night density while the day/night manager reports night, or
 * always when noNightCheck is set. Full opacity is restored when this component is disabled.
 */
using UnityEngine;

public class NightFaderSys : MonoBehaviour {
	
	Flashlight_Controller flcon;
	public bool noNightCheck = false;
	public float currentNightDensity = 0.5f;

	// Use this for initialization
	void Start () {
		// Looked up once. If no flashlight controller exists at Start, both the fade and the
		// restore do nothing.
		flcon = FindObjectOfType<Flashlight_Controller>();
	}

	public void DisableEffect()
	{
		if (DaynightMgr.GetInstance())
		{
			if (DaynightMgr.GetInstance().currentState == DaynightMgr.DayState.Night || noNightCheck)
			{
				if (flcon)
				{
					// Only the alpha channel changes. Update reapplies currentNightDensity each
					// frame, so this reset lasts only while the component stays disabled.
					Color col = flcon.flashlightObj.GetComponent<SpriteRenderer>().color;
					col.a = 1f;
					flcon.flashlightObj.GetComponent<SpriteRenderer>().color = col;
				}
			}

		}
	}

	void OnDisable()
	{
		DisableEffect();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (DaynightMgr.GetInstance())
		{
			if (DaynightMgr.GetInstance().currentState == DaynightMgr.DayState.Night || noNightCheck)
			{
				if (flcon)
				{
					Color col = flcon.flashlightObj.GetComponent<SpriteRenderer>().color;
                    col.a = currentNightDensity;
					flcon.flashlightObj.GetComponent<SpriteRenderer>().color = col;
				}
			}
		}
	}
}
