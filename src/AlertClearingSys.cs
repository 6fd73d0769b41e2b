/*
 * Clears the referenced delayed alert every frame whenever it is raised.
 */
using UnityEngine;

public class AlertClearingSys : MonoBehaviour {
	public Confu_Trg_DelayedAlert alertSys;

	void Update () {
		if(alertSys && alertSys.alert){
			alertSys.ClearAlert();
		}
	}
}
