using UnityEngine;

/**
 * We check for this assets and do something
 */
public class AssignRouteWhenItemsAreDown : MonoBehaviour {

	// The IPP list
	public ItemTrigger_PlaceItem[] itemPlacements;

	// List that will require to be activated
	public GameObject[] requireActivated;

	// List that will require to be disabled
	public GameObject[] requireDisabled;

	// Route we assign to
	public Route trg;

	// We disable after assign?
	public bool disableOnAssign = true;

	// If true an trigger with OnTrigger will be triggered
	public bool armTrigger = false;

	// The WPD
	public WaypointData wpd;

	/**
	 * Each frame we check whether all criteria are met
	 */
	void Update() {

		// We check criteria
		for (int i = 0; i < itemPlacements.Length; i++) {
			// All three checks must pass in the same frame; any failing one delays assignment to a
			// later frame.
			if (!itemPlacements [i].hasPlaced) {
				return;
			}
		}

		// We check criteria
		for (int i = 0; i < requireActivated.Length; i++) {	
			if (!requireActivated [i].activeSelf) {
				return;
			}
		}

		// We check criteria
		for (int i = 0; i < requireDisabled.Length; i++) {	
			// activeSelf ignores parents, so an object inside an inactive parent still counts as
			// active here.
			if (requireDisabled [i].activeSelf) {
				return;
			}
		}

		// Update
		trg.SetRoute (wpd);

		// Without disableOnAssign the route is set again and the trigger fired every frame while
		// the conditions hold.
		if (disableOnAssign) {
			this.enabled = false;
		}

		if (armTrigger) {
			TriggerHandler.FireTrigger (this.gameObject, "OnTrigger", true, true);
		}
	}
}
