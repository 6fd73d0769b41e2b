using UnityEngine;

/// <summary>
/// Zone made of rectangles in local space, in the ActivationTrigger shape: each rectangle's corners
/// are turned into world points and a position inside any of them is inside the zone. Without
/// areas nothing is inside.
/// </summary>
public class Area_Base : MonoBehaviour {
	public ActivationTrigger.ActTrigger[] areas = new ActivationTrigger.ActTrigger[0];

	public bool CheckInside(Vector3 pos) {
		for (int i = 0; i < areas.Length; i++) {
			Vector3 a = transform.TransformPoint(areas[i].min);
			Vector3 b = transform.TransformPoint(areas[i].max);
			if (pos.x >= Mathf.Min(a.x, b.x) && pos.x <= Mathf.Max(a.x, b.x) && pos.y >= Mathf.Min(a.y, b.y) && pos.y <= Mathf.Max(a.y, b.y))
				return true;
		}
		return false;
	}
}
