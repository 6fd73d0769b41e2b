using UnityEngine;

/*
 * Tells uiMapHighlightObject to rebuild themselves (if they are (within) the parent) by managing their activation.
 */

public class MapHighlightingSys : MonoBehaviour {

    public void Refresh() {
        // Refresh the entire thing
		uiMapHighlightObject[] go = GetComponentsInChildren<uiMapHighlightObject>(true);
		for (int i=0; i<go.Length; ++i) {
			go[i].ManageActivation();
		}
    }
}
