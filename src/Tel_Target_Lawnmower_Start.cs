/*
 * On telekinesis, arms the dialog with the localized lines and activates up to two objects. It
 * then deactivates itself, clears the NPC override animation and advances the current journal
 * chapter by one. Each scene reference is optional.
 */
using UnityEngine;

public class Tel_Target_Lawnmower_Start : Tel_Target_Base {
	public DialogOverTime dot;

	public GameObject activateObject;
	public GameObject activateObjectTwo;
	[LocalizationField]
	public string[] lines;

	public NpcAnimationMgr animan;

	public override void Interact(Telekinesis master) {
		if (dot) {
			dot.Arm(lines, false);
		}

		if (activateObject) {
			activateObject.SetActive(true);
		}

		if (activateObjectTwo) {
			activateObjectTwo.SetActive(true);
		}

		gameObject.SetActive (false);


		if (animan) {
			animan.overrideAnimation = string.Empty;
		}
		if (JournalMgr.GetInstance()) {
			JournalMgr.GetInstance().AdvanceJournal(JournalMgr.GetInstance().currentChapter, 1);
		}
	}
}
