/*
 * Walks an object through the target transform and its child transforms in turn, then fires a
 * trigger on arrival. It destroys itself when the target disappears.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ObjectWaypointMovementSys : MonoBehaviour
{
	private int index = 0;
	private float speed = 1f;
	public Transform target;
	public GameObject proximityTriggerObj; //fires when target is reached
	public float ripple = 0;
	
	private List<Transform> waypointlist = new List<Transform>();

	void Start()
	{
		// The list includes the target itself first, so the walk begins at the target's own
		// position.
		waypointlist = target.GetComponentsInChildren<Transform>().ToList();
		target = waypointlist.First();
		
	}
	
	void Update ()
	{
		if (target == null)
		{
			Destroy(gameObject);
			return;
		}
		
		Vector3 dir = target.position - transform.position;
		if (dir.magnitude < 0.5f)
		{
			//arrived at target
			if (proximityTriggerObj)
			{
				// With the list [root, A, B], the object reaches root, then root again, then A,
				// then B. Once index equals Count, the trigger fires on every frame it stays
				// within 0.5 units.
				if( index < (waypointlist.Count) )
				{
					target = waypointlist[index++];
				}
				else
				{
					TriggerHandler.FireTrigger(proximityTriggerObj, "OnTrigger", true, true);
					//await further triggers
				}
			}
		}
		else
		{
			//move toward
			transform.Translate(dir.normalized * speed * Time.deltaTime);

			// Last velocity applied; it keeps its value while the object is stopped.
			LastVector = dir.normalized * speed;
		}
	}

	public Vector3 LastVector { get;  private set; }

}
