/*
 * Saves no data, and each Load call activates this GameObject.
 */
using UnityEngine;

public class SavingInstance_ActivateOnLoad : SavingInstance_Base {
	public override string Save() {
		return string.Empty;
	}

	public override void Load(string data) {
		gameObject.SetActive (true);
	}
}
