/*
 * Saves and restores the allowShooting flag of the sibling SpawnBullets component, wrapped in a
 * one-field serializable payload.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using System;

[Serializable()]
public class SaveData_AllowShootingState : ISerializable {
	public bool allowShooting;

	public SaveData_AllowShootingState() {
		
	}
	/// <summary>
	/// The key must match the one GetObjectData writes, or loading throws.
	/// </summary>
	public SaveData_AllowShootingState(SerializationInfo info, StreamingContext context) {
		allowShooting = (bool)info.GetValue ("allowShooting", typeof(bool));
	}
	public void GetObjectData(SerializationInfo info, StreamingContext context) {
		info.AddValue ("allowShooting", allowShooting, typeof(bool));
	}
}

public class SavingInstance_AllowShootingState : SavingInstance_Base {
	public override string Save() {
		SaveData_AllowShootingState data = new SaveData_AllowShootingState();

		// SpawnBullets must be on the same GameObject. Without it this access throws, and so does
		// the matching line in Load.
		data.allowShooting = GetComponent<SpawnBullets>().allowShooting;
		
		return Serialize<SaveData_AllowShootingState>(data);
	}

	public override void Load(string data) {
		SaveData_AllowShootingState loadData = Deserialize<SaveData_AllowShootingState>(data);

		GetComponent<SpawnBullets>().allowShooting = loadData.allowShooting;
	}
}
