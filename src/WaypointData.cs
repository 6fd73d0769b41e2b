using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A route for Route to walk: waypoints in world positions. Its object name must be unique, as
/// saves find it by name.
/// </summary>
public class WaypointData : MonoBehaviour {
	[System.Serializable]
	public class Waypoint {
		public Vector3 position;
		public float speedToNext = 1f;
		[LocalizationField]
		public string[] lines = new string[0];
		public GameObject interactObject;
		public float pausePeriod;
	}

	public List<Waypoint> waypoints = new List<Waypoint>();
	public bool loop;

	public Vector3 WaypointPosition(int index) {
		return waypoints[index].position;
	}
}
