/*
 * Saves and restores two settings of a FootstepSys on the same object: its custom name and its
 * mono footstep flag. Save and Load both skip the component when it is missing, and in that case
 * Save writes the defaults, a null name and false. The data class keys each field by its own name
 * string.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Runtime.Serialization.Formatters.Binary;

[System.Serializable]
public class SaveData_Footsteps : System.Runtime.Serialization.ISerializable {
	public string customName;
	public bool monoFs;
	
	// THIS CONSTRUCTOR MUST EXIST
	public SaveData_Footsteps(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
		customName = (string)info.GetValue( "customName",    typeof(string) );
		monoFs = (bool)info.GetValue( "monoFs",    typeof(bool) );
	}
	
	public SaveData_Footsteps() {
	}

	// THIS INTERFACE METHOD MUST TAKE PLACE
	public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
		info.AddValue( "customName",    customName,  typeof(string) );
		info.AddValue( "monoFs",    monoFs,  typeof(bool) );
	}
}

public class SavingInstance_Footsteps : SavingInstance_Base {

	public SavingInstance_Footsteps() {
	}

	override public string Save() {
		SaveData_Footsteps saveData = new SaveData_Footsteps();
		FootstepSys footsteps = GetComponent<FootstepSys>();
		if(footsteps) {
			saveData.customName = footsteps.customName;
			saveData.monoFs = footsteps.monoFootstep;
		}
		return Serialize<SaveData_Footsteps>( saveData );
	}
	
	override public void Load(string data) {
		SaveData_Footsteps loadData = Deserialize<SaveData_Footsteps>(data);
		FootstepSys footsteps = GetComponent<FootstepSys>();
		if(footsteps) {
			footsteps.customName = loadData.customName;
			footsteps.monoFootstep = loadData.monoFs;
			// CancelNext is set after the values are copied back; Save has no counterpart for it,
			// so it is not part of the stored data.
			footsteps.CancelNext = true;
		}
	}
}
