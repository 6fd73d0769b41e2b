/*
 * Saves this object's local position and restores it, first releasing any telekinesis hold on the
 * object. The Vector3 is written as three separate floats, pos_x, pos_y and pos_z, and read back
 * component by component. Because localPosition is used, the restored position is relative to
 * whatever parent the object has at load time.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Runtime.Serialization.Formatters.Binary;

[System.Serializable]
public class SaveData_Position : System.Runtime.Serialization.ISerializable {
	public Vector3 pos;
	
	// THIS CONSTRUCTOR MUST EXIST
	public SaveData_Position(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
		pos.x = (float)info.GetValue( "pos_x",    typeof(float) );
		pos.y = (float)info.GetValue( "pos_y",    typeof(float) );
		pos.z = (float)info.GetValue( "pos_z",    typeof(float) );
	}
	
	public SaveData_Position() {
	}

	// THIS INTERFACE METHOD MUST TAKE PLACE
	public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
		info.AddValue( "pos_x",    pos.x,  typeof(float) );
		info.AddValue( "pos_y",    pos.y,  typeof(float) );
		info.AddValue( "pos_z",    pos.z,  typeof(float) );
	}
}

public class SavingInstance_Position : SavingInstance_Base {

	public SavingInstance_Position() {
	}

	override public string Save() {
		SaveData_Position saveData = new SaveData_Position();
		saveData.pos = transform.localPosition;
		return Serialize<SaveData_Position>( saveData );
	}
	
	override public void Load(string data) {
		// Stop Telekinesis momentarily!
		if(GetComponent<Tel_Target_Levitate>() && GetComponent<Tel_Target_Levitate>().TelekinesisMaster) {
			GetComponent<Tel_Target_Levitate>().Cancel();
			GetComponent<Tel_Target_Levitate>().Cleanup();
		}
		
		SaveData_Position loadData = Deserialize<SaveData_Position>(data);
		transform.localPosition = loadData.pos;
	}
}
