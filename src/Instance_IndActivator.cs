/*
 * Stores one flag, the isCollected value of the IndependentActivator on this object, under the key
 * "isActivated", and writes it back on load. Save and Load call GetComponent without a null check,
 * so the object must carry an IndependentActivator for either to run.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Runtime.Serialization.Formatters.Binary;

[System.Serializable]
public class SaveData_IndActivator : System.Runtime.Serialization.ISerializable {
	public bool isActivated;
	
	// THIS CONSTRUCTOR MUST EXIST
	public SaveData_IndActivator(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
		isActivated = (bool)info.GetValue( "isActivated",    typeof(bool) );
	}
	
	public SaveData_IndActivator() {
	}

	// THIS INTERFACE METHOD MUST TAKE PLACE
	public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
		info.AddValue( "isActivated",    isActivated,  typeof(bool) );
	}
}

public class SavingInstance_IndActivator : SavingInstance_Base {

	public SavingInstance_IndActivator() {
	}

	override public string Save() {
		SaveData_IndActivator saveData = new SaveData_IndActivator();
		saveData.isActivated = GetComponent<IndependentActivator>().isCollected;
		return Serialize<SaveData_IndActivator>( saveData );
	}
	
	override public void Load(string data) {
		SaveData_IndActivator loadData = Deserialize<SaveData_IndActivator>(data);
		GetComponent<IndependentActivator>().isCollected = loadData.isActivated;
	}
}
