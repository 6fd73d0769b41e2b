/*
 * Saves and restores which player abilities are enabled. These are the allowed flag of the
 * JournalMgr singleton plus the allowed flags of six components on this GameObject.
 * SaveData_AllowedFeats holds one bool per feature under fixed keys, and its wipe field maps to
 * the Confusion component.
 */
using UnityEngine;
using System.Runtime.Serialization;
using System;

[Serializable()]
public class SaveData_AllowedFeats : ISerializable {
	public bool journal;
	public bool invent;
	public bool telek;
	public bool mindco;
	public bool combust;
	public bool wipe;
	public bool moving;

	public SaveData_AllowedFeats() {
		
	}
	public SaveData_AllowedFeats(SerializationInfo info, StreamingContext context) {
		journal = (bool)info.GetValue("journal", typeof(bool));
		invent = (bool)info.GetValue("invent", typeof(bool));
		telek = (bool)info.GetValue("telek", typeof(bool));
		mindco = (bool)info.GetValue("mindco", typeof(bool));
		combust = (bool)info.GetValue("combust", typeof(bool));
		wipe = (bool)info.GetValue("wipe", typeof(bool));
		moving = (bool)info.GetValue("moving", typeof(bool));
	}
	public void GetObjectData(SerializationInfo info, StreamingContext context) {
		info.AddValue("journal", journal, typeof(bool));
		info.AddValue("invent", invent, typeof(bool));
		info.AddValue("telek", telek, typeof(bool));
		info.AddValue("mindco", mindco, typeof(bool));
		info.AddValue("combust", combust, typeof(bool));
		info.AddValue("wipe", wipe, typeof(bool));
		info.AddValue("moving", moving, typeof(bool));
	}
}

public class SavingInstance_AllowedFeatures : SavingInstance_Base {
	public override string Save() {
		SaveData_AllowedFeats data = new SaveData_AllowedFeats();

		// The journal flag is read only when a JournalMgr instance exists. Otherwise it is saved
		// as false, the bool default.
		if (JournalMgr.GetInstance()) { data.journal = JournalMgr.GetInstance().allowed; }
		// All six components must be present on this GameObject, or Save and Load throw.
		data.invent = GetComponent<Inventory>().allowed;
		data.telek = GetComponent<Telekinesis>().allowed;
		data.mindco = GetComponent<MindControl>().allowed;
		data.combust = GetComponent<Combustion>().allowed;
		data.moving = GetComponent<Movement>().allowed;
		data.wipe = GetComponent<Confusion>().allowed;
		return Serialize<SaveData_AllowedFeats>(data);
	}

	public override void Load(string data) {
		SaveData_AllowedFeats loadData = Deserialize<SaveData_AllowedFeats>(data);

		// Without a JournalMgr, the saved journal flag is ignored on load.
		if (JournalMgr.GetInstance()) { JournalMgr.GetInstance().allowed = loadData.journal; }
		GetComponent<Inventory>().allowed = loadData.invent;
		GetComponent<Telekinesis>().allowed = loadData.telek;
		GetComponent<MindControl>().allowed = loadData.mindco;
		GetComponent<Combustion>().allowed = loadData.combust;
		GetComponent<Movement>().allowed = loadData.moving;
		GetComponent<Confusion>().allowed = loadData.wipe;
	}
}
