using UnityEngine;

/// <summary>
/// Bread the NPC eats; rigged by OnTrigger (ItemTrigger_BreadPoisoning's justPoisonedTriggerObj),
/// it kills the NPC.
/// </summary>
public class WorldInteraction_KillByBread : WorldInteraction_Base {
	public bool isRigged;
	public GameObject corpseObject;
	public GameObject lvlEndTrigger;
	public AnimationSequencerSys aniSeqSys;

	public void OnTrigger() {
		isRigged = true;
	}

	public override void Interact(GameObject user) {
		if (isRigged) Kill(user, corpseObject, lvlEndTrigger, aniSeqSys);
	}
}
