using UnityEngine;

/// <summary>
/// Opens the pause menu as if the player selected the MAP option in the pause menu 
/// </summary>
public class Trigger_OpenMap : MonoBehaviour {

	public void OnTrigger() {
		// Does nothing when no map manager exists.
		if (MapMgr.GetInstance()) {
			MapMgr.GetInstance().OpenMap();

		}

	}

}
