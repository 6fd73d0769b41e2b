/*
 * Records whether this GameObject is itself active and restores that flag on load.
 * SaveData_Activation is the one-field payload passed through the base class's Serialize and
 * Deserialize.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using System;

[Serializable()]
public class SaveData_Activation : ISerializable {
	public bool isActivated;

	public SaveData_Activation() {
		
	}
	public SaveData_Activation(SerializationInfo info, StreamingContext context) {
		isActivated = (bool)info.GetValue("isActivated", typeof(bool));
	}
	public void GetObjectData(SerializationInfo info, StreamingContext context) {
		info.AddValue("isActivated", isActivated, typeof(bool));
	}
}

public class SavingInstance_Activation : SavingInstance_Base {
	public override string Save() {
		SaveData_Activation data = new SaveData_Activation();

		// This reads activeSelf, not activeInHierarchy. An object hidden only by an inactive
		// parent therefore still saves as active.
		data.isActivated = gameObject.activeSelf;

		return Serialize<SaveData_Activation>(data);
	}

	public override void Load(string data) {
		SaveData_Activation loadData = Deserialize<SaveData_Activation>(data);

		gameObject.SetActive(loadData.isActivated);
	}
}
