using UnityEngine;

/// <summary>
/// Relocates one gameobject to a set position. 
/// </summary>
public class Trigger_RelocateObject : MonoBehaviour {

	public GameObject target;
	public Vector3 dest;

	void OnDrawGizmosSelected() {
		Gizmos.color = Color.green;
		Gizmos.DrawLine(transform.position, dest);
	}

	public void OnTrigger() {
		// Throws if target is unset.
		target.transform.position = dest;
	}
}
