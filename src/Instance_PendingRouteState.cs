/*
 * Stores the pending flag of the Trigger_SetPendingRouteSwap on this object under the key
 * "isPending" and assigns it back on load. Save and Load both call GetComponent without a null
 * check, so the trigger must be on the same object. Only the flag is restored; nothing else runs
 * on load.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Runtime.Serialization.Formatters.Binary;

[System.Serializable]
public class SaveData_PendingRouteState : System.Runtime.Serialization.ISerializable {
	public bool isPending;
	
	// THIS CONSTRUCTOR MUST EXIST
	public SaveData_PendingRouteState(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
		isPending = (bool)info.GetValue( "isPending",    typeof(bool) );
	}
	
	public SaveData_PendingRouteState() {
	}

	// THIS INTERFACE METHOD MUST TAKE PLACE
	public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
		info.AddValue( "isPending",    isPending,  typeof(bool) );
	}
}

public class SavingInstance_PendingRouteState : SavingInstance_Base {

	public SavingInstance_PendingRouteState() {
	}

	override public string Save() {
		SaveData_PendingRouteState saveData = new SaveData_PendingRouteState();
		saveData.isPending = GetComponent<Trigger_SetPendingRouteSwap>().pending;
		return Serialize<SaveData_PendingRouteState>( saveData );
	}
	
	override public void Load(string data) {
		SaveData_PendingRouteState loadData = Deserialize<SaveData_PendingRouteState>(data);
		GetComponent<Trigger_SetPendingRouteSwap>().pending = loadData.isPending;
	}
}
