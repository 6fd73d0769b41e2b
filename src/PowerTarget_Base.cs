/*
 * Common base for power targets; it holds only a display name marked for localization.
 */
using UnityEngine;

public abstract class PowerTarget_Base : MonoBehaviour {

	[LocalizationField]
	public string targetName = "Targetable item";
}
