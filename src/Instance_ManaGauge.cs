/*
 * Stores the mana value of the PowerMgr on this object as one float under the key "mana" and
 * assigns it back on load. There is no null check, so a PowerMgr must be on the same object for
 * Save or Load to run. The value is written as is, with no clamping on either side.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Runtime.Serialization.Formatters.Binary;

[System.Serializable]
public class SaveData_ManaGauge : System.Runtime.Serialization.ISerializable {
	public float mana;
	
	// THIS CONSTRUCTOR MUST EXIST
	public SaveData_ManaGauge(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
		mana = (float)info.GetValue( "mana",    typeof(float) );
	}
	
	public SaveData_ManaGauge() {
	}

	// THIS INTERFACE METHOD MUST TAKE PLACE
	public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
		info.AddValue( "mana",    mana,  typeof(float) );
	}
}

public class SavingInstance_ManaGauge : SavingInstance_Base {

	public SavingInstance_ManaGauge() {
	}

	override public string Save() {
		SaveData_ManaGauge saveData = new SaveData_ManaGauge();
		saveData.mana = GetComponent<PowerMgr>().mana;
		return Serialize<SaveData_ManaGauge>( saveData );
	}
	
	override public void Load(string data) {
		SaveData_ManaGauge loadData = Deserialize<SaveData_ManaGauge>(data);
		GetComponent<PowerMgr>().mana = loadData.mana;
	}
}
