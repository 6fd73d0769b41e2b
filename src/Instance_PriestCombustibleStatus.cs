/*
 * Saves the canCombust flag of the Combustion_Trg_Priest on this object as one bool under the key
 * "isCombustible" and assigns it back on load. The data class is named SaveData_CombustibleStatus
 * rather than after the priest saver that uses it. Both methods fetch the component without a null
 * check.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Runtime.Serialization.Formatters.Binary;

[System.Serializable]
public class SaveData_CombustibleStatus : System.Runtime.Serialization.ISerializable {
	public bool isCombustible;
	
	// THIS CONSTRUCTOR MUST EXIST
	public SaveData_CombustibleStatus(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
		isCombustible = (bool)info.GetValue( "isCombustible",    typeof(bool) );
	}
	
	public SaveData_CombustibleStatus() {
	}

	// THIS INTERFACE METHOD MUST TAKE PLACE
	public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
		info.AddValue( "isCombustible",    isCombustible,  typeof(bool) );
	}
}

public class SavingInstance_PriestCombustibleStatus : SavingInstance_Base {

	public SavingInstance_PriestCombustibleStatus() {
	}

	override public string Save() {
		SaveData_CombustibleStatus saveData = new SaveData_CombustibleStatus();
		saveData.isCombustible = GetComponent<Combustion_Trg_Priest>().canCombust;
		return Serialize<SaveData_CombustibleStatus>( saveData );
	}
	
	override public void Load(string data) {
		SaveData_CombustibleStatus loadData = Deserialize<SaveData_CombustibleStatus>(data);
		GetComponent<Combustion_Trg_Priest>().canCombust = loadData.isCombustible;
	}
}
