/*
 * Activates every target GameObject when this component awakes.
 */
using UnityEngine;

public class activateOnLaunch : MonoBehaviour {
	public GameObject[] targets;

	void Awake(){
		for (int i = 0; i < targets.Length; i++) {
			targets [i].SetActive (true);
		}
	}
	
}
