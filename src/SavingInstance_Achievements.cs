/*
 * Saves the progress of each achievement in the sibling AchievementsMgr by list position, and
 * restores it on load.
 */
using UnityEngine;
using System;

public class SavingInstance_Achievements : SavingInstance_Base {
	public override string Save() {
		SaveData_Achievements data = new SaveData_Achievements();

		AchievementsMgr achi = GetComponent<AchievementsMgr>();
		data.achi_prog = new int[achi.achList.Count];
		for (int i = 0; i < achi.achList.Count; i++) {
			data.achi_prog[i] = achi.achList[i].progress;
		}
		return Serialize<SaveData_Achievements>(data);
	}

	public override void Load(string data) {
		SaveData_Achievements loadData = Deserialize<SaveData_Achievements>(data);
		AchievementsMgr achi = GetComponent<AchievementsMgr>();

		if (achi.achList.Count != loadData.achi_prog.Length) { Debug.LogWarning("Save file achievement count doesn't match the current achievement count."); }
		// On a count mismatch only the overlap is restored. For example, 10 saved values against
		// 12 achievements set the first 10 and leave the last 2 unchanged.
		for (int i = 0; i < Mathf.Min(achi.achList.Count, loadData.achi_prog.Length); i++) {
			achi.achList[i].progress = loadData.achi_prog[i];
		}
	}
}
