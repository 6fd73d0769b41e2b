/*
 * Turns off either the listed components or, when the list is empty, the whole GameObject. This
 * happens at startup, after a save loads, on a skip press, or when an armed timer expires. Enable
 * turns them back on and restarts the skip grace period.
 */
using UnityEngine;

public class TimedDisable : MonoBehaviour {
	public Component[] disableTrg;
	public bool disableOnStartup = true;
	public bool disableOnLoadGame = true;
	public bool disableOnSkip = true;
	bool startDisablePerformed = false;
	float disableTime = -1;

	float startTime = -1;
	public float cantSkipTime = 0f;

	/// <summary>
	/// Arm(2) at Time.time 10 sets Disable for time 12. Update resets disableTime to -1 once the
	/// timer fires or the player skips.
	/// </summary>
	public void Arm(float time){
		Enable ();
		disableTime = Time.time + time;
	}

	public void Enable(){
		startDisablePerformed = true;
		startTime = Time.time;
		// Only MonoBehaviour and Renderer entries are toggled; other component types in the list
		// are left alone.
		if (disableTrg.Length == 0) {
			gameObject.SetActive (true);
		} else {
			for (int i = 0; i < disableTrg.Length; i++) {
				MonoBehaviour m = disableTrg [i] as MonoBehaviour;
				if (m)
					m.enabled = true;
				Renderer r = disableTrg [i] as Renderer;
				if (r)
					r.enabled = true;
			}
		}
	}
	public void Disable(){
		if (disableTrg.Length == 0) {
			gameObject.SetActive (false);
		} else {
			for (int i = 0; i < disableTrg.Length; i++) {
				MonoBehaviour m = disableTrg [i] as MonoBehaviour;
				if (m)
					m.enabled = false;
				Renderer r = disableTrg [i] as Renderer;
				if (r)
					r.enabled = false;
			}
		}
	}

	void Start(){
		// If Enable or Arm ran before Start, the startup Disable is skipped.
		if (disableOnStartup && !startDisablePerformed) {
			Disable ();
			startDisablePerformed = true;
		}
		if (disableOnLoadGame && SavingManager.GetInstance ()) {
			SavingManager.GetInstance ().OnLoaded += Disable;
		}
	}

	void Update () {
		if (disableOnSkip) {
			bool skip = false;
			if (InputManager.GetInstance ()) {
				skip = InputManager.GetInstance ().GetSkipKeyDown () || InputManager.GetInstance ().GetButtonDown ("Use");

				// Move keys count as a skip only once cantSkipTime has passed since Enable. The
				// skip key and Use work at once.
				if (Time.time > startTime + cantSkipTime) {
					if (InputManager.GetInstance ().GetButtonDown ("Move Right")) {
						skip = true;
					}
					if (InputManager.GetInstance ().GetButtonDown ("Move Left")) {
						skip = true;
					}
					if (InputManager.GetInstance ().GetButtonDown ("Move Up")) {
						skip = true;
					}
					if (InputManager.GetInstance ().GetButtonDown ("Move Down")) {
						skip = true;
					}
				}
			}

			if (skip) {
				uiFSTextTyper textTyper = GetComponentInChildren<uiFSTextTyper> ();
				// The text typer consumes the press. Returning here also skips the armed-timer
				// check for this frame.
				if (textTyper && textTyper.ReservesSkip)
					return;
				
				Disable ();
				disableTime = -1;
			}
		}

		// While disableTime stays -1, which is unless Arm set it, this check does nothing.
		if (disableTime > 0 && Time.time >= disableTime) {
			Disable ();
			disableTime = -1;
		}
	}
}
