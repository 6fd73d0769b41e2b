/*
 * Saves three priest counters: stagger sustains left from PriestAI, jabs still required from an
 * optional MindCon_Trg_LagelSuicide, and health from an optional Combustion_Trg_Priest, stored
 * under the key "ammo_health". PriestAI must be present; the other two components are skipped when
 * absent, on save and on load.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Runtime.Serialization.Formatters.Binary;

[System.Serializable]
public class SaveData_PriestStaggerCount : System.Runtime.Serialization.ISerializable {
	public int count_staggers;
	public int count_jabs;
	public float ammo_health;
	
	// THIS CONSTRUCTOR MUST EXIST
	public SaveData_PriestStaggerCount(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
		count_staggers = (int)info.GetValue( "count_staggers",    typeof(int) );
		count_jabs = (int)info.GetValue( "count_jabs",    typeof(int) );
		ammo_health = (float)info.GetValue( "ammo_health",    typeof(float) );
	}
	
	public SaveData_PriestStaggerCount() {
	}

	// THIS INTERFACE METHOD MUST TAKE PLACE
	public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
		info.AddValue( "count_staggers",    count_staggers,  typeof(int) );
		info.AddValue( "count_jabs",    count_jabs,  typeof(int) );
		info.AddValue( "ammo_health",    ammo_health,  typeof(float) );
	}
}

public class SavingInstance_PriestStaggerCount : SavingInstance_Base {

	public SavingInstance_PriestStaggerCount() {
	}

	override public string Save() {
		SaveData_PriestStaggerCount saveData = new SaveData_PriestStaggerCount();
		saveData.count_staggers = GetComponent<PriestAI>().staggerSustainsLeft;
		// When this component is missing, count_jabs keeps its default of 0, and a save made that
		// way sets 0 on such a component if one exists at load.
		MindCon_Trg_LagelSuicide mindCon = GetComponent<MindCon_Trg_LagelSuicide>();
		if(mindCon) {
			saveData.count_jabs = mindCon.jabsRequiredLeft;
		}
		// Likewise, without a Combustion_Trg_Priest the stored health is 0.0, which Load would
		// assign to a combustion component present at load time.
		Combustion_Trg_Priest combustion = GetComponent<Combustion_Trg_Priest>();
		if(combustion) {
			saveData.ammo_health = combustion.health;
		}
		return Serialize<SaveData_PriestStaggerCount>( saveData );
	}
	
	override public void Load(string data) {
		SaveData_PriestStaggerCount loadData = Deserialize<SaveData_PriestStaggerCount>(data);
		GetComponent<PriestAI>().staggerSustainsLeft = loadData.count_staggers;
		MindCon_Trg_LagelSuicide mindCon = GetComponent<MindCon_Trg_LagelSuicide>();
		if(mindCon) {
			mindCon.jabsRequiredLeft = loadData.count_jabs;
		}
		Combustion_Trg_Priest combustion = GetComponent<Combustion_Trg_Priest>();
		if(combustion) {
			combustion.health = loadData.ammo_health;
		}
	}
}
