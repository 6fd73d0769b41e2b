/*
 * Shows or hides every TeddyFlag, including inactive ones, according to the menu manager's
 * TeddyBears setting.
 */
using UnityEngine;

public class TeddyFlag : MonoBehaviour {

	public static void CheckAllActivations(){
		MenuMgr m = MenuMgr.GetInstance();
		if (m) {
			CheckAllActivations (m.TeddyBears);
		}
	}

	public static void CheckAllActivations(bool mode){
		// FindObjectsOfTypeAll also returns inactive objects, so hidden flags can be shown again.
		TeddyFlag[] tfs = Resources.FindObjectsOfTypeAll<TeddyFlag> ();
		for (int i = 0; i < tfs.Length; i++) {
			tfs [i].SetActivation (mode);
		}
	}

	public void SetActivation(bool state){
		gameObject.SetActive (state);
	}
}
