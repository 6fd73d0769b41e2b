/*
 * Stores nothing: Save returns an empty string, and Load ignores its data and only calls Rearm on
 * the GameOverMgr on this object.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Runtime.Serialization.Formatters.Binary;

public class SavingInstance_GameOver : SavingInstance_Base {

	public SavingInstance_GameOver() {
	}

	override public string Save() {
		return string.Empty;
	}
	
	override public void Load(string data) {
		GameOverMgr gom = GetComponent<GameOverMgr>();
		gom.Rearm();
	}
}
