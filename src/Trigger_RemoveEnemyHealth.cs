using UnityEngine;

/// <summary>
/// Asks the target object to remove health.
/// </summary>
public class Trigger_RemoveEnemyHealth : MonoBehaviour {

public GameObject bulletscript;

public float amount = 25; 
// Use this for initialization
void Start () {

}

// Update is called once per frame
void Update () {

}

public void OnTrigger() {
	Debug.Log ("Removing Health");
	// Throws if bulletscript is unset.
	bulletscript.SendMessage ("RemoveHealth", amount);
}
}
