/*
 * Records which child of this object is the active floor and restores that choice on load. Save
 * stores the name of the first active child; Load activates each child whose name matches and
 * deactivates the rest, then passes the same name to a StaticRoomBinding on this object if there
 * is one. The data class writes and reads its one field under the key "currentFloor", so both
 * sides must use that exact key.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Runtime.Serialization.Formatters.Binary;

[System.Serializable]
public class SaveData_FloorState : System.Runtime.Serialization.ISerializable {
	public string currentFloor;

	// THIS CONSTRUCTOR MUST EXIST
	public SaveData_FloorState(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
		currentFloor = (string)info.GetValue( "currentFloor",    typeof(string) );
	}
	
	public SaveData_FloorState() {
	}

	// THIS INTERFACE METHOD MUST TAKE PLACE
	public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
		info.AddValue( "currentFloor",    currentFloor,  typeof(string) );
	}
}

public class SavingInstance_FloorState : SavingInstance_Base {

	public SavingInstance_FloorState() {
	}

	override public string Save() {
		SaveData_FloorState saveData = new SaveData_FloorState();
		// Children are scanned in order and the loop stops at the first active one; if none is
		// active, currentFloor stays null.
		for(int i=0; i < transform.childCount; i++) {
			if(transform.GetChild(i).gameObject.activeSelf) {
				saveData.currentFloor = transform.GetChild(i).gameObject.name;
				break;
			}
		}
		return Serialize<SaveData_FloorState>( saveData );
	}
	
	override public void Load(string data) {
		SaveData_FloorState loadData = Deserialize<SaveData_FloorState>(data);
		for(int i=0; i < transform.childCount; i++) {
			GameObject g = transform.GetChild(i).gameObject;
			// Matching is by name only, so two children with the saved name would both end up
			// active.
			g.SetActive( (g.name == loadData.currentFloor) ? true : false );
		}
		StaticRoomBinding roomBinding = GetComponent<StaticRoomBinding>();
		if(roomBinding) {
			roomBinding.SetCurrentFloor(loadData.currentFloor);
		}
	}
}
