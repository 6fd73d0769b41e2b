/*
 * Saves and restores the calculatedForStat flag of a MindCon_Trg_Base component on the same
 * object, under the key "state". Both directions tolerate a missing component: Save then stores
 * false, the field default, and Load drops the value. GetComponent with the base type also finds a
 * component of any class derived from it.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Runtime.Serialization.Formatters.Binary;

[System.Serializable]
public class SaveData_McCalcForStat : System.Runtime.Serialization.ISerializable {
	public bool state;
	
	// THIS CONSTRUCTOR MUST EXIST
	public SaveData_McCalcForStat(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
		state = (bool)info.GetValue( "state",    typeof(bool) );
	}
	
	public SaveData_McCalcForStat() {
	}

	// THIS INTERFACE METHOD MUST TAKE PLACE
	public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
		info.AddValue( "state",    state,  typeof(bool) );
	}
}

public class SavingInstance_McCalcForStat : SavingInstance_Base {

	public SavingInstance_McCalcForStat() {
	}

	override public string Save() {
		SaveData_McCalcForStat saveData = new SaveData_McCalcForStat();
		MindCon_Trg_Base minCon = GetComponent<MindCon_Trg_Base>();
		if(minCon) {
			saveData.state = minCon.calculatedForStat;
		}
		return Serialize<SaveData_McCalcForStat>( saveData );
	}
	
	override public void Load(string data) {
		SaveData_McCalcForStat loadData = Deserialize<SaveData_McCalcForStat>(data);
		MindCon_Trg_Base minCon = GetComponent<MindCon_Trg_Base>();
		if(minCon) {
			minCon.calculatedForStat = loadData.state;
		}
	}
}
