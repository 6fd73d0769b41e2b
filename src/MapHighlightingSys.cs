using UnityEngine;

/*
 * Tells uiMapHighlightObject to rebuild themselves (if they are (within) the parent) by managing their activation.
 */

public class MapHighlightingSys : MonoBehaviour {

    public void Refresh() {
        // Refresh the entire thing
		uiMapHighlightObject[] highlights = GetComponentsInChildren<uiMapHighlightObject>(true);
		for (int i=0; i<highlights.Length; ++i) {
			highlights[i].ManageActivation();
		}
    }
}
