/*
 * On trigger, moves one transform to another's position when both are set.
 */
using UnityEngine;

public class Trigger_CopyLocation : MonoBehaviour {
	public Transform from;
	public Transform to;

	public void OnTrigger()
	{
		if (!from || !to)	{
			return;
		}

		to.position = from.position;
	}

}
