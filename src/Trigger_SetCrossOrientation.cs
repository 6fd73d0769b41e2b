/*
 * Sets the cross's isUpright directly, without starting a timed turn.
 */
using UnityEngine;

//Trigger based daycross control
 
public class Trigger_SetCrossOrientation : MonoBehaviour {
	public Trigger_RotateCross target;
	public bool isUpright = true;


	public void OnTrigger() {
		if (target)
			target.isUpright = isUpright;
	}
}
