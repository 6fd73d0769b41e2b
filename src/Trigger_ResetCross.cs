using UnityEngine;

/// <summary>
/// Resets a single cross to the given orientation (upright if upright is set to true)
/// </summary>
public class Trigger_ResetCross : MonoBehaviour {

	public Trigger_RotateCross cross;
	public bool upright = true;

	public void OnTrigger() {
		// Throws if cross is unset.
		cross.SetUpright(upright);
	}
}
