using UnityEngine;

/// <summary>
/// Manages footsteps depending on the terrain below the character's feet.
/// </summary>
public class FootstepSys : MonoBehaviour {

	/// <summary>
	/// Holds the custom name of the footsteps list
	/// </summary>
	public string customName = string.Empty;

	public bool monoFootstep;	

	public bool atomic;

	/// <summary>
	/// Which leg plays the next footstep (true is left).
	/// </summary>
	private bool curLeg;

	// Aux
	public bool CancelNext{get;set;}

	private Route rt;

	// Get the route attached to this object
	void Start(){

		rt = GetComponent<Route> ();
	}

	/// <summary>
	/// Used by animation event - Audio_Footstep
	/// </summary>
	public void Audio_Footstep()
	{
		if (Movement.GetInstance () != null) {
			
			if (!Movement.GetInstance ().enabled) {
				return;
			}
		}

		// A cancel swallows exactly one footstep and is then cleared.
		if (CancelNext) {
			
			CancelNext = false;
			return;
		}

		if (rt) {
			if (!rt.GetVisible ()) {
				return;
			}
		}

		// Mono footsteps use customName alone, with no material or leg, and leave the leg state
		// untouched.
		if (monoFootstep) {
			
			if (AudioMgr.GetInstance () != null) {
				AudioMgr.GetInstance ().PlaySound (customName, atomic, 1.0f);
			}
			
			return;
		}

		// The leg flips before the name is built, so the first footstep after start is the left
		// one.
		curLeg = !curLeg;

		// Example: customName "boots" on material "grass" gives "boots_grass_left"; an empty
		// customName gives "grass_left".
		string footstepSound = (customName + (customName.Length > 0 ? "_" : string.Empty)) + FootstepMaterialSys.GetCurrentMaterialAtPosition (transform.position) + "_" + (curLeg ? "left" : "right");

		if (AudioMgr.GetInstance () != null) {
			AudioMgr.GetInstance ().PlaySound (footstepSound, atomic, 1.0f);
		}
	}
}
