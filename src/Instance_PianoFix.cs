/*
 * Saves whether the WorldInteraction_PianoFix on this object is in its fixing state, as one bool
 * under the key "isFixing", and writes it back on load. The component is fetched without a null
 * check in both directions, and Load only sets the field, leaving any effect of the flag to the
 * component.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Runtime.Serialization.Formatters.Binary;

[System.Serializable]
public class SaveData_PianoFix : System.Runtime.Serialization.ISerializable {
	public bool isFixing;
	
	// THIS CONSTRUCTOR MUST EXIST
	public SaveData_PianoFix(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
		isFixing = (bool)info.GetValue( "isFixing",    typeof(bool) );
	}
	
	public SaveData_PianoFix() {
	}

	// THIS INTERFACE METHOD MUST TAKE PLACE
	public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
		info.AddValue( "isFixing",    isFixing,  typeof(bool) );
	}
}

public class SavingInstance_PianoFix : SavingInstance_Base {

	public SavingInstance_PianoFix() {
	}

	override public string Save() {
		SaveData_PianoFix saveData = new SaveData_PianoFix();
		saveData.isFixing = GetComponent<WorldInteraction_PianoFix>().isFixing;
		return Serialize<SaveData_PianoFix>( saveData );
	}
	
	override public void Load(string data) {
		SaveData_PianoFix loadData = Deserialize<SaveData_PianoFix>(data);
		GetComponent<WorldInteraction_PianoFix>().isFixing = loadData.isFixing;
	}
}
