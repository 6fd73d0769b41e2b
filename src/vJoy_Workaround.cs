/*
 * If the first joystick's name contains vjoy, switches the UI input module to the alternate axes
 * and disables this component.
 */
using UnityEngine;

public class vJoy_Workaround : MonoBehaviour {
	string blacklistedPadName = "vjoy";
	string horiAlt = "Horizontal_2";
	string vertAlt = "Vertical_2";

	bool CheckIsFailsafeRequired(){
		string[] devList = Input.GetJoystickNames ();
		// Only the first device is checked, so a vjoy device listed later is not detected.
		if (devList.Length > 0) {
			if (devList [0].ToLower ().Contains (blacklistedPadName.ToLower ())) {
				UnityEngine.EventSystems.StandaloneInputModule sim = GetComponent<UnityEngine.EventSystems.StandaloneInputModule> ();
				if (sim) {
					sim.horizontalAxis = horiAlt;
					sim.verticalAxis = vertAlt;
				}
				return true;
			}
		}
		return false;
	}

	void Start () {
		if (CheckIsFailsafeRequired ()) {
			enabled = false;
		}
	}
}
