using UnityEngine;

/// <summary>
/// A stove the screwdriver rigs (ItemTrigger_StoveScrewdriver); the NPC that uses it rigged dies.
/// </summary>
public class WorldInteraction_GeneStove : WorldInteraction_Base {
	public bool stoveRigged;
	public GameObject corpseObject;
	public GameObject lvlEndTrigger;
	public AnimationSequencerSys aniSeqSys;

	public override void Interact(GameObject user) {
		if (stoveRigged) Kill(user, corpseObject, lvlEndTrigger, aniSeqSys);
	}
}
