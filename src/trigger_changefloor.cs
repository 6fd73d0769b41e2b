/*
 * On trigger, switches the room binding to a named floor and can move the object tagged by the
 * TriggerMgr's target tag. The new position is either a fixed local point or keeps the same offset
 * from another trigger that it had from this one.
 */
using UnityEngine;

public class Trigger_ChangeFloor : MonoBehaviour {

	public string targetFloor = string.Empty;

	public bool overwritePosition = false;
	public Vector3 newPosition;

	public Trigger_ChangeFloor useOffsetObject = null;

	/// <summary>
	/// Draws a two-unit cross at the fixed point only, even when an offset object is set.
	/// </summary>
	void OnDrawGizmosSelected()
	{
		if (overwritePosition) {
			Gizmos.color = Color.black;
			Vector3 pos = transform.TransformPoint(newPosition);
			Gizmos.DrawRay(pos - Vector3.right, Vector3.right * 2.0f);
			Gizmos.DrawRay(pos - Vector3.up, Vector3.up * 2.0f);
		}
	}

	public Vector3 GetTargetPosition(Vector3 sourcePos)
	{
		if (!overwritePosition) {
			return sourcePos;
		}

		if (useOffsetObject) {
			// Example: source (5,2,0), this at (4,0,0), offset object at (10,3,0) gives diff
			// (1,2,0) and result (11,5,0).
			Vector3 diff = sourcePos - transform.position;
			return useOffsetObject.transform.position + diff;
		} else {
			return transform.TransformPoint(newPosition);
		}
	}

	public void OnTrigger()
	{
		if (StaticRoomBinding.GetInstance()) {
			StaticRoomBinding.GetInstance().ChangeFloor(targetFloor);

			if (overwritePosition) {
				GameObject player = GameObject.FindGameObjectWithTag(GetComponent<TriggerMgr>().targetTag);
				if (player) {
					player.transform.position = GetTargetPosition(player.transform.position);
				}
			}
		}
	}
}
