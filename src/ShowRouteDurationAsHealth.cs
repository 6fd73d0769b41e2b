/*
 * Shows the distance left on the sibling Route as a HealthBarSys bar. The maximum is taken from
 * the distance when the component is enabled, the value is updated every frame, and the bar is
 * hidden at zero or when the component is disabled.
 */
using UnityEngine;

public class ShowRouteDurationAsHealth : MonoBehaviour {
	public int offset;
	private HealthBarSys hps;
	private Route rt;

	void OnEnable(){

		HealthBarSys[] hpss = Resources.FindObjectsOfTypeAll<HealthBarSys>();
		if(hpss.Length > 0) { hps = hpss[0]; }

		rt = GetComponent<Route>();

		if(hps && rt) {
			hps.maxHealth = rt.GetDistanceLeftOnRoute(offset);
			hps.Health = hps.maxHealth;
		}
	}

	void OnDisable(){
		if(hps){
			hps.SetVisible(false);
		}
	}

	void Update () {
		if(hps && rt){
			hps.Health = rt.GetDistanceLeftOnRoute(offset);
			hps.SetVisible(hps.Health > 0);
		}
	}

}
