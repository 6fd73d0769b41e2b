using UnityEngine;

/// <summary>
/// Removes all the clouds in the room
/// </summary>
public class Trigger_RemoveClouds : MonoBehaviour {

	public void OnTrigger() {

		CloudArea[] a = GameObject.FindObjectsOfType<CloudArea>();

		for (int i=0; i<a.Length; ++i) {
			// Shortens each cloud's death timer to at most 2 without extending shorter ones.
			a[i].deathtimer = Mathf.Min(a[i].deathtimer, 2);
		}
	}
}
