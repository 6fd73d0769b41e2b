using UnityEngine;

/// <summary>
/// Changes the current floor of the entire game, usually to make the mansion intact before teleporting away.
/// Called at the end of all mansion chapters.
/// </summary>
public class Trigger_SetFloor : MonoBehaviour {

	public string targetFloor;

	public void OnTrigger() {
		// Switches the floor through the room binding for the whole game.
		StaticRoomBinding.GetInstance().ChangeFloor(targetFloor);
	}
}
