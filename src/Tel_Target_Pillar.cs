/*
 * Counts pushes made while the victim stands in the killing zone. With the default durability of
 * 5, the fifth such push drops the pillar and plays the kill video, returning to the main menu
 * when it ends. If the player is inside the zone, it only logs.
 */
using UnityEngine;

public class Tel_Target_Pillar : Tel_Target_Base {
	public ItemUseArea killingZone;
	public GameObject victim;
	public string killVid_pillarFall;
	GameObject lucius;
	public int durabilityLeft = 5;

	public void CutsceneEnd() {
		if (MenuMgr.GetInstance()) {
			MenuMgr.GetInstance().cb_MainMenu();
		}
	}

	void Start() {
		lucius = GameObject.FindGameObjectWithTag("Player");
	}
	public override void Interact(Telekinesis master) {
		if (victim && killingZone.CheckInside(victim.transform.position)) {
			durabilityLeft--;
			if (durabilityLeft <= 0) {
				// The counter keeps falling below zero, so each later push retries this check.
				if (killingZone.CheckInside(lucius.transform.position)) {
					Debug.Log ("pillar falls onto Lucius");
				} else {
					gameObject.SetActive(false);
					if (FullMotionVideo.GetInstance()) FullMotionVideo.GetInstance().PlaySequence(killVid_pillarFall, CutsceneEnd);
				}
			}
		}
	}
}
