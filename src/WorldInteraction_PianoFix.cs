using UnityEngine;

/// <summary>
/// The NPC fixes the piano: isFixing holds from its arrival until EndFix, fixDuration later.
/// Tel_Target_Piano cancels EndFix when it kills during the fix.
/// </summary>
public class WorldInteraction_PianoFix : WorldInteraction_Base {
	public bool isFixing;
	public float fixDuration = 10f;

	public override void Interact(GameObject user) {
		isFixing = true;
		Invoke("EndFix", fixDuration);
	}

	void EndFix() {
		isFixing = false;
	}
}
