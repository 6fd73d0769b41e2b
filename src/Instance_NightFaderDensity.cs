/*
 * Saves the current night density of the NightFaderSys on this object as one float and sets it
 * back on load. The data class is SaveData_NightFader while the saver is
 * SavingInstance_NightFaderDensity; both use the key "density". Load only assigns the field, with
 * no null check on the component.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Runtime.Serialization.Formatters.Binary;

[System.Serializable]
public class SaveData_NightFader : System.Runtime.Serialization.ISerializable {
	public float density;

	// THIS CONSTRUCTOR MUST EXIST
	public SaveData_NightFader(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
		density = (float)info.GetValue( "density",    typeof(float) );
	}
	
	public SaveData_NightFader() {
	}

	// THIS INTERFACE METHOD MUST TAKE PLACE
	public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
		info.AddValue( "density",    density,  typeof(float) );
	}
}

public class SavingInstance_NightFaderDensity : SavingInstance_Base {

	public SavingInstance_NightFaderDensity() {
	}

	override public string Save() {
		SaveData_NightFader saveData = new SaveData_NightFader();
		saveData.density = GetComponent<NightFaderSys>().currentNightDensity;
		return Serialize<SaveData_NightFader>( saveData );
	}
	
	override public void Load(string data) {
		SaveData_NightFader loadData = Deserialize<SaveData_NightFader>(data);
		GetComponent<NightFaderSys>().currentNightDensity = loadData.density;
	}
}
