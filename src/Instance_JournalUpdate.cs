/*
 * Saves a Trigger_AdvanceJournal's two flags, whether it has advanced and whether its repeating
 * invoke is running, and restores them. The scheduled invoke itself is not saved, so Load restarts
 * it from the flag.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Runtime.Serialization.Formatters.Binary;

[System.Serializable]
public class SaveData_JournalUpdate : System.Runtime.Serialization.ISerializable {
	public bool hasAdvanced;
	public bool invokeRunning;
	
	// THIS CONSTRUCTOR MUST EXIST
	public SaveData_JournalUpdate(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
		hasAdvanced = (bool)info.GetValue( "hasAdvanced",    typeof(bool) );
		invokeRunning = (bool)info.GetValue( "invokeRunning",    typeof(bool) );
	}
	
	public SaveData_JournalUpdate() {
	}

	// THIS INTERFACE METHOD MUST TAKE PLACE
	public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
		info.AddValue( "hasAdvanced",    hasAdvanced,  typeof(bool) );
		info.AddValue( "invokeRunning",    invokeRunning,  typeof(bool) );
	}
}

public class SavingInstance_JournalUpdate : SavingInstance_Base {

	public SavingInstance_JournalUpdate() {
	}

	override public string Save() {
		SaveData_JournalUpdate saveData = new SaveData_JournalUpdate();
		Trigger_AdvanceJournal trigger = GetComponent<Trigger_AdvanceJournal>();
		saveData.hasAdvanced = trigger.hasAdvanced;
		saveData.invokeRunning = trigger.invokeRunning;
		return Serialize<SaveData_JournalUpdate>( saveData );
	}
	
	override public void Load(string data) {
		SaveData_JournalUpdate loadData = Deserialize<SaveData_JournalUpdate>(data);
		Trigger_AdvanceJournal trigger = GetComponent<Trigger_AdvanceJournal>();
		trigger.hasAdvanced = loadData.hasAdvanced;
		trigger.invokeRunning = loadData.invokeRunning;
		// When the save says the invoke was running, OnTrigger is scheduled again with a 1 second
		// delay and a 1 second period. The IsInvoking check keeps a second schedule from stacking
		// on one already running. The phase of the earlier schedule is not kept.
		if (loadData.invokeRunning && !trigger.IsInvoking("OnTrigger")) {
			trigger.InvokeRepeating("OnTrigger", 1f, 1f);
		}
	}
}
