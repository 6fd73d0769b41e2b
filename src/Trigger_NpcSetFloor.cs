using UnityEngine;

/// <summary>
/// Changes a character's current mapped floor.
/// </summary>
public class Trigger_NpcSetFloor : MonoBehaviour {

	/// <summary>
	/// Does nothing when target is unset.
	/// </summary>
	public Route target;
	public GameObject floor;

	public void OnTrigger() {
		if (target)
			target.currentFloor = floor;
	}

}
