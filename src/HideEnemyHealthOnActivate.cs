using UnityEngine;

public class HideEnemyHealthOnActivate : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Hides the health bar every frame, so anything that shows it is overridden while this is
		// active.
		HealthBarSys.GetInstance().SetVisible(false);
	}
}
