using UnityEngine;

/// <summary>
/// Removes all the clouds in the room
/// </summary>
public class Trigger_RemoveClouds : MonoBehaviour {

	public void OnTrigger() {

		CloudArea[] clouds = GameObject.FindObjectsOfType<CloudArea>();

		for (int i=0; i<clouds.Length; ++i) {
			// Shortens each cloud's death timer to at most 2 without extending shorter ones.
			clouds[i].deathtimer = Mathf.Min(clouds[i].deathtimer, 2);
		}
	}
}
