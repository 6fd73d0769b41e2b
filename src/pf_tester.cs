/*
 * Each frame, steps this object toward the waypoint that Pathfinding returns for trgPos.
 */
using UnityEngine;

public class pf_tester : MonoBehaviour {
	public Vector3 trgPos;
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Normalizing holds the speed at five world units per second, whatever the waypoint's
		// distance.
		transform.Translate((GetComponent<Pathfinding>().NavigateTowards(trgPos)- transform.position).normalized*Time.deltaTime*5, Space.World);
	}

	void OnDrawGizmos() {
		Gizmos.color = Color.black;
		Gizmos.DrawSphere(trgPos,0.5f);
	}
}
