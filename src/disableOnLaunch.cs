/*
 * Deactivates its GameObject on first Start, then removes itself, so later reactivation lasts.
 */
using UnityEngine;

public class disableOnLaunch : MonoBehaviour {

	void Start () {
		gameObject.SetActive (false);
		Destroy (this);
	}
}
