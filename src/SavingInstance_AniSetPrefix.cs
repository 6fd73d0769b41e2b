/*
 * Persists an NpcAnimationMgr's prefix, override animation and initial-prefix flag. On load the
 * prefix comes from the save when the flag was set, and otherwise resets to the manager's
 * initialPrefix. The animation set is refreshed only when that changes the prefix.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using System;

[Serializable()]
public class SaveData_AniSetPrefix : ISerializable {
	public string prefix;
	public string overAni;
	public bool initPref;

	public SaveData_AniSetPrefix() {
		
	}
	public SaveData_AniSetPrefix(SerializationInfo info, StreamingContext context) {
		prefix = (string)info.GetValue("prefix", typeof(string));
		overAni = (string)info.GetValue("overAni", typeof(string));
		initPref = (bool)info.GetValue("initPref", typeof(bool));
	}
	public void GetObjectData(SerializationInfo info, StreamingContext context) {
		info.AddValue("prefix", prefix, typeof(string));
		info.AddValue("overAni", overAni, typeof(string));
		info.AddValue("initPref", initPref, typeof(bool));
	}
}

public class SavingInstance_AniSetPrefix : SavingInstance_Base {
	public override string Save() {
		SaveData_AniSetPrefix data = new SaveData_AniSetPrefix();

		NpcAnimationMgr anMan = GetComponent<NpcAnimationMgr>();

		data.prefix = anMan.Prefix;
		data.overAni = anMan.overrideAnimation;
		data.initPref = anMan.initialPrefixSet;

		return Serialize<SaveData_AniSetPrefix>(data);
	}

	public override void Load(string data) {
		SaveData_AniSetPrefix loadData = Deserialize<SaveData_AniSetPrefix>(data);

		NpcAnimationMgr anMan = GetComponent<NpcAnimationMgr>();

		// The prefix is compared before it is overwritten, so the set is refreshed only when the
		// prefix changes to the one restored below.
		bool refreshNeeded = anMan.Prefix != (loadData.initPref ? loadData.prefix : anMan.initialPrefix);

		// The flag is restored first because the branch below reads it back from the manager.
		anMan.initialPrefixSet = loadData.initPref;

		// Example: saved flag true with prefix "x", while the manager holds "y", sets Prefix to
		// "x" and calls RefreshSet. Saved flag false, when Prefix already equals initialPrefix,
		// skips the refresh.
		if (anMan.initialPrefixSet) {
			anMan.Prefix = loadData.prefix;
		} else {
			anMan.Prefix = anMan.initialPrefix;
		}
		
		// The override animation is restored whatever the flag says.
		anMan.overrideAnimation = loadData.overAni;

		if (refreshNeeded) {
			anMan.RefreshSet();
		}
		
	}
}
