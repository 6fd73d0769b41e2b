/*
 * Holds targeting settings: display texts, an item type, a distance override and an optional
 * pathfinding position. Its only behaviour draws that position in the editor.
 */
using UnityEngine;

public class TargetingItem : MonoBehaviour
{
	public bool invalidateItemUse;
	[LocalizationField]
	public string targetName = "Targetable item";
	[LocalizationField]
	public string targetDescription = "Targetable item description";
	[LocalizationField]
	public string usedDescription = "Targetable item description";
	[ItemTypeField]
	public string NoUseItem = "null";
	public float overrideMaxTargetDistance = -1f;
	public bool useDifferentPositionForPathfinding;
	public Vector3 pathfindingTargetPosition;
	
	public TargetingItem ()
	{
	}
	
	void OnDrawGizmosSelected()
	{
		// When the object is selected, a blue line links it to pathfindingTargetPosition, which is
		// drawn as a world position.
		if (useDifferentPositionForPathfinding)
		{
			Gizmos.color = Color.blue;
			Gizmos.DrawLine(transform.position, pathfindingTargetPosition);
		}
	}
}
