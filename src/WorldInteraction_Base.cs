using UnityEngine;

/// <summary>
/// Something an NPC acts on when its Route reaches a waypoint whose interactObject carries it.
/// </summary>
public class WorldInteraction_Base : MonoBehaviour {
	public virtual void Interact(GameObject user) {
	}

	/// <summary>
	/// The kill the other kills do: the victim goes, its corpse shows where it stood, and the
	/// sequence and level-end trigger start.
	/// </summary>
	protected static void Kill(GameObject victim, GameObject corpseObject, GameObject lvlEndTrigger, AnimationSequencerSys aniSeqSys) {
		if (corpseObject) {
			corpseObject.SetActive(true);
			corpseObject.transform.position = victim.transform.position;
		}
		if (aniSeqSys) aniSeqSys.Launch();
		if (lvlEndTrigger) lvlEndTrigger.SetActive(true);
		victim.SetActive(false);
	}
}
