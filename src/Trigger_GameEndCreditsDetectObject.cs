/*
 * When triggered, creates an empty named object that survives scene loads.
 */
using UnityEngine;

public class Trigger_GameEndCreditsDetectObject : MonoBehaviour {

	public void OnTrigger()
	{
		GameObject go = new GameObject("GameEndDetectObject");
		DontDestroyOnLoad(go);
	}
}
