using UnityEngine;

/// <summary>
/// Each visit the NPC says one of two line sets, alternating; firstActive tells which comes next.
/// </summary>
public class WorldInteraction_ToggleSpeakLines : WorldInteraction_Base {
	public bool firstActive = true;
	[LocalizationField]
	public string[] firstLines;
	[LocalizationField]
	public string[] secondLines;

	public override void Interact(GameObject user) {
		user.GetComponent<DialogOverTime>().Arm(firstActive ? firstLines : secondLines);
		firstActive = !firstActive;
	}
}
